/*
 * Controls the title screen's two dialogs: a Yes/No dialog and an Ok dialog. Start finds both
 * dialog panels and their bases by name, hides them, and hides either the "Text" or the "White"
 * object depending on the startup count. PressRepair opens the Yes/No dialog with a new message
 * label. Choosing Yes runs GetContentsAllResources, which downloads a movie and then 40 still
 * images one after another while a loading indicator is shown. When the downloads end, it shows a
 * completion label in the Ok dialog. Start must run before any of the button handlers, because
 * they use the objects it finds.
 */
using UnityEngine;
using System.Collections;
using AnimationOrTween;
using UnityEngine.UI;
using NCMB;

public class TitleCtrl : MonoBehaviour
{
    public GameObject PrefabLabelMsg;
    GameObject objPanelDialogYesNo;
    GameObject objPanelDialogOk;

    GameObject objBaseDialogYesNo;
    GameObject objBaseDialogOk;

    // Use this for initialization
    void Start()
    {
        objPanelDialogOk = GameObject.Find("Panel_Dialog_Ok");
        objPanelDialogYesNo = GameObject.Find("Panel_Dialog_YesNo");

        objBaseDialogOk = GameObject.Find("Base_Dialog_Ok");
        objBaseDialogYesNo = GameObject.Find("Base_Dialog_YesNo");

        objPanelDialogOk.SetActive(false);
        objPanelDialogYesNo.SetActive(false);
        // The alpha is set to 1 while the panels are inactive, so they appear fully opaque when
        // they are later activated.
        objPanelDialogOk.GetComponent<UIPanel>().alpha = 1;
        objPanelDialogYesNo.GetComponent<UIPanel>().alpha = 1;

        // From the second startup onward, "Text" is hidden. On the first startup (count below 2),
        // "White" is hidden instead.
        if( Singleton<SystemCtrl>.instance.GetStartupCount() >= 2 )
        {
            GameObject textObject = GameObject.Find("Text");
            textObject.SetActive(false);
        }
        else
        {
            GameObject whiteObject = GameObject.Find("White");
            whiteObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {


    }

    /// <summary>
    /// GameObject.Find matches only active objects, so this method acts only if White was left
    /// active in Start.
    /// </summary>
    public void destroyWhite()
    {
        Destroy(GameObject.Find("White"));

    }

    public void destroyText()
    {
        Destroy(GameObject.Find("Text"));
    }

    public void PressRepair()
    {
        Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
        Debug.Log("PressRepair");

        //「リソース一括ダウンロードをします」
        objPanelDialogYesNo.SetActive(true);

        // FindObjectsOfTypeAll also returns inactive objects, so labels left in hidden dialogs are
        // removed as well. This keeps only one message label at a time.
        GameObject[] objAll
            = Resources.FindObjectsOfTypeAll<GameObject>();
        foreach (GameObject obj in objAll) {
            if (obj.name.Contains("LabelMsgForDialog")) {
                Destroy(obj);
            }
        }

        GameObject objLabel = (GameObject)Instantiate(PrefabLabelMsg);

        UILabel uiLabel = objLabel.GetComponent<UILabel>();

        // This is a high depth, so NGUI draws the label over any widgets with a lower depth.
        uiLabel.depth = 11002;
        uiLabel.text = "リソース一括ダウンロードをします（Wifi推奨）。アルバム表示がうまくいかない場合等お試しください。（ゲームのプレイデータは消えません）";

        // The label is parented first, so the local position and scale that follow are relative to
        // the dialog base.
        objLabel.transform.parent = objBaseDialogYesNo.transform;
        objLabel.transform.localPosition = new Vector3(-20.0f, -20.0f);
        objLabel.transform.localScale = new Vector3(1.0f, 1.0f);

        // The new name makes the Contains check in the next cleanup pass match this label.
        objLabel.name = "LabelMsgForDialog";

        objPanelDialogYesNo.SetActive(true);

        Debug.Log("Press Repair End");
    }

    public void DialogYesNoClose()
    {
        Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
        objPanelDialogYesNo.SetActive(false );
    }

    public void DialogYesNoSelectYes()
    {
        Singleton<SoundPlayerSE>.instance.playSound("cl03_se01");
        // The coroutine is started by its method name, so GetContentsAllResources must keep that
        // exact name.
        StartCoroutine("GetContentsAllResources");
    }

    public void DialogOkClose()
    {
        Singleton<SoundPlayerSE>.instance.playSound("cl03_se01");
        objPanelDialogOk.SetActive(false );
    }

    private IEnumerator GetContentsAllResources()
    {
        // When offline, the coroutine stops at once and leaves the Yes/No dialog open.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield break;
        }

        // DialogYesNoClose runs with the sound skip flag set, and the flag is cleared right after
        // the call.
        Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
        DialogYesNoClose();
        Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);

        GameObject objLoadingCtrl = GameObject.Find("LoadingCtrl");
        LoadingCtrl loadingCtrl = objLoadingCtrl.GetComponent<LoadingCtrl>();
        loadingCtrl.SetNowLoading(true);
        var file = string.Empty;

        var url = "http://203.0.113.10/cdn/" + Singleton<Communicate>.instance.GetMovieFileName();
        var getMovie = StartCoroutine(Singleton<Communicate>.instance.GetContents(url));
        // Yielding on the Coroutine waits until the download finishes, so all requests run one
        // after another in order.
        yield return getMovie;

        var stillCnt = 40;

        for (var i = 1; i <= stillCnt; i++)
        {
            // The index is zero-padded to three digits: i=7 gives "/still_007.png" and i=25 gives
            // "/still_025.png". The last branch applies only if stillCnt reaches 100.
            if (i < 10)
            {
                file = "/still_00" + i + ".png";
            }
            else if (i < 100)
            {
                file = "/still_0" + i + ".png";
            }
            else
            {
                file = "/still_" + i + ".png";
            }

            url = "http://203.0.113.10/cdn" + file;
            var getContents =
                                StartCoroutine(Singleton<Communicate>.instance.GetContents(url));
            yield return getContents;
        }

        // The loading indicator is cleared only after the movie and all 40 stills have been
        // requested.
        loadingCtrl.SetNowLoading(false);

        GameObject[] objAll
            = Resources.FindObjectsOfTypeAll<GameObject>();
        foreach (GameObject obj in objAll) {
            if (obj.name.Contains("LabelMsgForDialog")) {
                Destroy(obj);
            }
        }

        // This builds the label the same way PressRepair does, but attaches it to the Ok dialog's
        // base.
        GameObject objLabel = (GameObject)Instantiate(PrefabLabelMsg);

        UILabel uiLabel = objLabel.GetComponent<UILabel>();

        uiLabel.depth = 11002;
        uiLabel.text = "リソースのダウンロードが完了しました。";

        objLabel.transform.parent = objBaseDialogOk.transform;
        objLabel.transform.localPosition = new Vector3(-20.0f, -20.0f);
        objLabel.transform.localScale = new Vector3(1.0f, 1.0f);

        objLabel.name = "LabelMsgForDialog";

        objPanelDialogOk.SetActive(true);
    }
}
