/*
 * Shows an HTML ad in a native web view. StartWebViewAmoad creates the WebViewObject and writes a
 * generated page to persistent storage, sized to half the screen width. It then loads that page
 * from a file URL and keeps the view hidden. VisibilityEnable and VisibilityDisable toggle the
 * view. Update checks HomeCtrl about once per second and hides the view whenever the menu panel is
 * disabled. StartWebViewAmoad must be called before the visibility methods run or Update hides the
 * view, because only it creates webViewObject.
 */
using UnityEngine;

public class WebViewAmoad : MonoBehaviour
{
    private WebViewObject webViewObject;
    string m_filePath;

    HomeCtrl homeCtrl;
    /// <summary>
    /// This is a countdown in seconds. It starts at 0, so the first Update performs the check at
    /// once.
    /// </summary>
    float waitPanelMenuEnable;

    // Use this for initialization
    void Start()
    {
        Debug.Log("WebView Start");
        homeCtrl = GameObject.Find("HomeCtrl").GetComponent<HomeCtrl>();
    }

    public void StartWebViewAmoad()
    {
        webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
        // Each call rewrites the same amoad.html file, so the last page generated is the one that
        // gets loaded.
        m_filePath = System.IO.Path.Combine(Application.persistentDataPath, "amoad.html");
        // Integer division sets the width: for example, a screen width of 1080 gives 540.
        PrepareHTML(Screen.width / 2);
        webViewObject.LoadURL("file://" + m_filePath);
        // The page loads hidden and is shown only through VisibilityEnable.
        webViewObject.SetVisibility(false);
    }

    void Update()
    {
        waitPanelMenuEnable -= Time.deltaTime;

        // After the check runs, the countdown resets to 1 second. This limits the HomeCtrl query
        // to about once per second, not once per frame.
        if (waitPanelMenuEnable < 0)
        {
            // The check is skipped while homeCtrl is null.
            if (homeCtrl != null)
            {
                if (homeCtrl.GetPanelMenuEnable() == false)
                {
                    VisibilityDisable();
                }
            }

            waitPanelMenuEnable = 1.0f;
        }
    }

    public void VisibilityEnable()
    {
        webViewObject.SetVisibility(true);
    }

    public void VisibilityDisable()
    {
        webViewObject.SetVisibility(false);
    }

    /// <summary>
    /// Builds a page holding a template script whose ${...} placeholders are filled in by the ad
    /// script loaded at the end of the page. The box sizes are taken from width.
    /// </summary>
    void PrepareHTML(int width)
    {
        // The height is the integer width*70/104. For width 540, that is 37800/104 = 363 after
        // truncation. The image width is width-3, which is 537.
        var html = 
            "<html style='background-color:#FF7F27'>\n" +
            "<head>\n" +
            "</head>\n" +
            "<body style='margin:0px; padding: 0px; background-color:transparent'>\n" +
            "<script type='text/amoad-template' class='amoad_template' data-sid='YOUR_AMOAD_SID'>\n" +
            "<div class='amoyanayan1_wrap'>\n" +
            "<a target='_blank' href='unity:${NATIVE_LINK}' onclick='if (/Safari/.test(navigator.userAgent)) { window.open(\"${NATIVE_LINK}\"); return false; }' class='amoyanyan1_link'>\n" +
            "<div class='amoyanyan1_cont'>\n" +
            "<img src='${NATIVE_IMAGE_URL}' class='amoyanyan1_img'>\n" +
            "<div class='amoyanyan1_text'><div>${NATIVE_TITLE_SHORT}</div></div>\n" +
            "\t\t\t</div>\n" +
            "\t\t\t\t</a>\n" +
            "\t\t\t\t<div class='amoyanyan1_optout'><a href='http://d.amoad.com/guideline/' target='_blank' style='text-decoration: none; -webkit-tap-highlight-color: rgba(0,0,0,0);'><div class='amoyanyan1_pr'><div>PR</div></div></a></div>\n" +
            "\t\t\t\t</div>\n" +
            "\t\t\t\t<style>\n"+
            ".amoyanayan1_wrap {\n" +
            "\t\tdisplay:block;\n" +
            "\t\tposition:relative;\n" +
            "\t\twidth:" + width + "px;\n" +
            "\t\theight:" + (width*70/104) + "px;\n" +
            "\t\t}\n" +
            "\t\t.amoyanyan1_link {\n" +
            "\t\ttext-decoration:none;\n" +
            "\t\tfont-family:sans-serif;\n" +
            "\t\t}\n" +
            "\t\t.amoyanyan1_cont {\n" +
            "\t\tdisplay:block;\n" +
            "\t\tposition:relative;\n" +
            "\t\twidth:" + width + "px;\n" +
            "\t\theight:" + (width * 70 / 104) + "px;\n" +
            "\t\tpadding:2px 2px 0;\n" +
            "\t\tbox-sizing: border-box;\n" +
            "\t\tborder-radius:5px;\n" +
            "\t\t-webkit-border-radius:5px;\n" +
            "\t\tbackground:url('http://203.0.113.10/cdn/amoad/ad_bg.png') center no-repeat;\n" +
            "\t\tbackground-size:contain;\n" +
            "\t\t}\n" +
            "\t\t.amoyanyan1_img {\n" +
            "\t\tdisplay:block;\n" +
            "\t\tposition:relative;\n" +
            "\t\twidth:" + (width-3) + "px;\n" +
            "\t\tmargin:0;\n" +
            "\t\t}\n" +
            "\t\t.amoyanyan1_text {\n" +
            "\t\tdisplay:block;\n" +
            "\t\tposition:relative;\n" +
            "\t\twidth:100%;\n" +
            "\t\theight:10px;\n" +
            "\t\ttext-align:center;\n" +
            "\t\t}\n" +
            "\t\t.amoyanyan1_text div {\n" +
            "\t\tdisplay:block;\n" +
            "\t\tposition:relative;\n" +
            "\t\ttop:50%;\n" +
            "\t\ttransform:translateY(-50%);\n" +
            "\t\t-webkit-transform:translateY(-50%);\n" +
            "\t\tfont-size:8px;\n" +
            "\t\tline-height:8px;\n" +
            "\t\tcolor:#FFF;\n" +
            "\t\toverflow:hidden;\n" +
            "\t\ttext-overflow:ellipsis;\n" +
            "\t\twhite-space:nowrap;\n" +
            "\t\ttext-shadow: 2px 3px 3px #ccc;\n" +
            "\t\t}\n" +
            "\t\t.amoyanyan1_optout {\n" +
            "\t\tdisplay:block;\n" +
            "\t\tposition:absolute;\n" +
            "\t\ttop:0;\n" +
            "\t\tright:0;\n" +
            "\t\t}\n" +
            "\t\t.amoyanyan1_pr {\n" +
            "\t\tdisplay:block;\n" +
            "\t\tposition:relative;\n" +
            "\t\twidth:24px;\n" +
            "\t\theight:24px;\n" +
            "\t\tborder-radius:20px;\n" +
            "\t\t-webkit-border-radius:20px;\n" +
            "\t\tbackground-color:rgb(201,139,55);\n" +
            "\t\tbox-sizing:border-box;\n" +
            "\t\tborder:1px solid rgb(54,31,0);\n" +
            "\t\tpadding:2px;\n" +
            "\t\ttext-align: center;\n" +
            "\t\t}\n" +
            "\t\t.amoyanyan1_pr div {\n" +
            "\t\tdisplay:block;\n" +
            "\t\tposition:relative;\n" +
            "\t\ttop:50%;\n" +
            "\t\ttransform:translateY(-50%);\n" +
            "\t\t-webkit-transform:translateY(-50%);\n" +
            "\t\tfont-size:12px;\n" +
            "\t\tline-height:12px;\n" +
            "\t\tcolor:#FFF;\n" +
            "\t\t}\n" +
            "\t\t</style>\n" +
            "\t\t\t</script>\n" +
            "\t\t\t\t\n" +
            "\t\t\t\t\n" +
            "\t\t\t\t<!-- AMoAd Zone: [ARIA THE AVVENIRE] -->\n" +
            "\t\t\t\t<div class='amoad_native' data-sid='YOUR_AMOAD_SID'></div>\n" +
            "\t\t\t\t<script src='http://j.amoad.com/js/n.js' type='text/javascript' charset='utf-8'></script>\n" +
            "\t\t\t\t\n" +
            "\t\t\t\t</body>\n" +
            "\t\t\t\t</html>";

        // When offline, an empty file is written, so the web view loads a blank page.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            html = string.Empty;
        }

        Debug.Log("text:" + html);
        // Passing append=false truncates the file, so any earlier page is fully replaced.
        using (var sw = new System.IO.StreamWriter(this.m_filePath, false))
        {
            sw.Write(html);
            sw.Close();
        }
    }
}
