/*
 * Holds the game's saved progress, counters and timestamps in one singleton, keeping each value
 * both in a field and in PlayerPrefs. The constructor reads the stored keys once. Where a key is
 * missing it fills in a default and writes it back. Setters of persisted values update the field
 * and write their key at once, and most getters just return the field. Dates are saved as the
 * decimal string of DateTime.ToBinary and rebuilt with FromBinary. Some values, such as
 * putItemPower, visitorFactor, enablePopup, homeInit and apInit, live only in memory and reset
 * each launch. The class also carries helpers for dialogs, ad setup and movie playback.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using MiniJSON;

public class SystemCtrl : Singleton<SystemCtrl>
{
    /// <summary>
    /// Flags loaded as 0 or 1; the setters only ever set them to 1.
    /// </summary>
    private int goneReview = 0;
    private int goneResist = 0;

    private int enablePopup = 0;

    private DateTime coolDownTime;
    private int coolDownSec = 0;

    private int pt;
    /// <summary>
    /// Pending gifts: visitor IDs in slots 0..giftCount-1 of a 128-slot array, each slot saved
    /// under gift plus its index.
    /// </summary>
    private int[] gift;
    private int giftCount;
    /// <summary>
    /// Per-visitor count of gifts already moved out of the pending list by DelGift, 26 entries
    /// indexed by visitor ID.
    /// </summary>
    private int[] giftRecord;
    private int putVisitItem;
    private DateTime putVisitItemTime;
    private int lureCount;
    private int tvTapCount;


    /// <summary>
    /// Always returns -1, whatever the platform.
    /// </summary>
    public float GetiOSVersion()
    {
        return -1;
    }

    public int GetGoneReview() {
        return goneReview;
    }
    public int GetGoneResist() { return goneResist;  }
    public void SetGoneReview()
    {
        goneReview = 1;
        PlayerPrefs.SetInt("goneReview", 1);
    }
    public void SetGoneResist()
    {
        goneResist = 1;
        PlayerPrefs.SetInt("goneResist", 1);
    }

    public int GetEnablePopup(){
        return enablePopup;
    }
    public void SetEnablePopup(int value){
        enablePopup = value;
    }

    public int GetTvTapCount() {
        return this.tvTapCount;
    }
    public void SetTvTapCount() {
        tvTapCount++;
        PlayerPrefs.SetInt("tvTapCount", this.tvTapCount);
    }
    public int GetHaveFurniture(int id){
        // Valid IDs are 0..50, matching the 51-entry array; other IDs read as not owned.
        if ( id<0 || id>=51 )
            return 0;

        return haveFurniture[id];
    }
    public void SetHaveFurniture(int id){
        if ( id<0 || id>=51 )
            return;

        haveFurniture[id] = 1;
        PlayerPrefs.SetInt("haveFurniture" + id, 1);
    }
    public int GetLureCount(){
        return lureCount;
    }
    public void SetLureCount(){
        lureCount++;
        PlayerPrefs.SetInt("lureCount", lureCount);
    }
    public int GetPutVisitItem() { return this.putVisitItem; }
    public DateTime GetPutVisitItemTime() { return this.putVisitItemTime; }

    public void SetPutVisitItem(int id) {
        // Placing a new visit item restarts the lure count from 0.
        lureCount = 0;
        PlayerPrefs.SetInt("lureCount", 0);

        this.putVisitItem = id;
        this.putVisitItemTime = DateTime.Now;

        PlayerPrefs.SetInt("putVisitItem", this.putVisitItem );
        // Saved as the Int64 from ToBinary in string form, because PlayerPrefs stores only int,
        // float and string.
        PlayerPrefs.SetString("putVisitItemTime", this.putVisitItemTime.ToBinary().ToString() );
    }

    public int GetHaveVisitItem(int id) {
        if ( id<0 || id>=51 )
            return 0;
        return haveVisitItem[id];
    }
    public void AddHaveVisitItem(int id, int count ) {
        if ( id<0 || id>=51 )
            return;
        // Saves the new total rather than the delta, so the stored value matches the field.
        haveVisitItem[id] += count;
        PlayerPrefs.SetInt("haveVisitItem" + id, haveVisitItem[id] );
    }
    public int GetViewStill(int id)
    {
        // Still IDs run 1..50; id 0 is rejected here and in the other still accessors.
        if ( id<=0 || id>=51 )
            return 0;
        return viewStill[id];
    }
    public void SetViewStill(int id)
    {
        if ( id<=0 || id>=51 )
            return;
        viewStill[id] = 1;
        PlayerPrefs.SetInt("viewStill" + id, 1);
    }
    public int GetHaveStill(int id) {
        if ( id<=0 || id>=51 )
            return 0;
        return haveStill[id];
    }
    public void SetHaveStill(int id) {
        if ( id<=0 || id>=51 )
            return;
        haveStill[id] = 1;
        PlayerPrefs.SetInt("haveStill" + id, 1);
    }
    public double GetCoolDownSec()
    {
        // Stored as whole seconds in an int but returned widened to double.
        return this.coolDownSec;
    }
    public void SetCoolDownSec(int value)
    {
        this.coolDownSec = value;
        PlayerPrefs.SetInt("coolDownSec", this.coolDownSec);
    }
    public DateTime GetCoolDownTime()
    {
        return this.coolDownTime;
    }
    public void SetCoolDownTime( DateTime dateTime ) { 
        coolDownTime = dateTime; 
        // The key is spelled coolDonwTime, and the constructor reads the same spelling, so both
        // must change together.
        PlayerPrefs.SetString("coolDonwTime",this.coolDownTime.ToBinary().ToString());
    }
    public int GetPt()
    {
        return this.pt;
    }
    public void AddPt(int value) {
        this.pt += value;
        PlayerPrefs.SetInt("pt", this.pt );
    }
    /// <summary>
    /// Sums the delivered records of all 26 visitors and adds giftCount for gifts still pending;
    /// e.g. records of 2 and 1 plus 3 pending give 6.
    /// </summary>
    public int GetGiftRecordTotal()
    {
        int total = 0;
        for ( int i=0; i<26; i++ )
        {
            total += giftRecord[i];
        }
        total += giftCount;
        return total;
    }
    public int GetGiftRecord( int visitorID )
    {
        // Indexes the 26-entry array directly, so visitorID must be 0..25.
        return this.giftRecord[visitorID];
    }
    /// <summary>
    /// Accepts visitor IDs 1..25 and adds the delivered count to the pending gifts that match. E.g.
    /// giftRecord[3]=2 with pending [3,5,3] gives 4 for visitor 3. The 128 check keeps the scan
    /// inside the array if giftCount exceeds it.
    /// </summary>
    public int GetGiftRecordTotal( int visitorID )
    {
        if ( visitorID<=0 || visitorID>=26 )
            return 0;
        int total = this.giftRecord[visitorID];
        for (int i=0; i<giftCount; i++ )
        {
            if ( i>=128 )
                break;
            if ( gift[i] == visitorID )
                total++;
        }
        return total;
    }
    public int GetGiftCount()
    {
        return this.giftCount;
    }
    public int GetGiftVisitorID( int index )
    {
        if ( index<0 || index>=128 )
            return 0;
        return this.gift[index];
    }
    public void DelGift()
    {
        // Moves pending gifts into giftRecord before clearing: pending [3,5,3] adds 2 to visitor 3
        // and 1 to visitor 5. Each pending value must be 0..25 to index giftRecord.
        for ( int i=0; i<giftCount; i++ )
        {
            giftRecord[ gift[i] ]++;
            PlayerPrefs.SetInt("giftRecord" + gift[i], giftRecord[gift[i]]);
        }

        this.giftCount = 0;
        PlayerPrefs.SetInt("giftCount", 0);

        // Zeroes and saves all 128 slots, not just the ones in use.
        for ( int i=0; i<128; i++ )
        {
            gift[i] = 0;
            PlayerPrefs.SetInt("gift" + i, 0 );
        }
    }
    public void AddGift( int visitorID )
    {
        // A negative loaded count restarts at slot 0, and a full list of 128 drops the new gift.
        if ( this.giftCount < 0 )
        {
            this.giftCount = 0;
        }
        else if ( this.giftCount >= 128 )
        {
            this.giftCount = 128;
            return;
        }
        // The slot is written before giftCount is incremented, so giftCount names the next free
        // slot.
        this.gift[this.giftCount] = visitorID;
        PlayerPrefs.SetInt("gift" + this.giftCount, visitorID );
        this.giftCount++;
        PlayerPrefs.SetInt("giftCount", this.giftCount );
    }
    /// <summary>
    /// Powers for the 5 item points are held only in memory; the constructor zeroes them.
    /// </summary>
    public void SetPutItemPower(int point, int value )
    {
        if ( point<0 || point>=5 )
            return;

        putItemPower[point] = value;
    }
    public void SetVisitorFactor( int value )
    {
        visitorFactor = value;
    }

    public void PlayMovie()
    {
        string fileName = Communicate.instance.GetMovieFileName();
        // The movie file name comes from Communicate and is expected under the app's persistent
        // data folder.
        string path = Application.persistentDataPath + "/" + fileName;
        Handheld.PlayFullScreenMovie(path,Color.black ,FullScreenMovieControlMode.Full);
    }

    public int GetPutItemPowerSum()
    {
        int total = 0;
        for ( int i=0; i<5; i++ )
        {
            total += putItemPower[i];
        }
        return total;
    }

    /// <summary>
    /// The base wait is 10000/visitorFactor seconds minus 4 per power point, floored at 60. With
    /// the default factor 100, power 0 gives 100, power 5 gives 80, and power 10 or more gives 60.
    /// Factor 50 with power 10 gives 160.
    /// </summary>
    public double GetWaitTimeVisitor()
    {
        double time;

        int sumPower = 0;
        for ( int i=0; i<5; i++ )
        {
            sumPower += putItemPower[i];
        }

        // The division is done in float, so a visitorFactor of 0 yields infinity instead of
        // throwing.
        time = (10000.0f/visitorFactor)*1.0f - sumPower*4;
        if ( time < 60.0f ) time = 60.0f;
        return time;
    }
    /// <summary>
    /// Divisor for the visitor wait; it is not saved, so SetVisitorFactor lasts only until restart.
    /// </summary>
    private int visitorFactor = 100;

    private DateTime visitTime;
    public DateTime GetVisitTime() { return visitTime; }
    public void SetVisitTime( DateTime time )
    {
        visitTime = time;
        PlayerPrefs.SetString("visitTime", visitTime.ToBinary().ToString() );
    }
    private int visiter;
    public int GetVisiter() { return visiter; }
    public void SetVisiter( int id )
    {
        visiter = id;
        PlayerPrefs.SetInt("visiter",id);
    }
    private int stand;
    public int GetStand() { return stand; }
    public void SetStand( int value ){
        // Only 0 and 1 are kept; any other value is stored as 0.
        if ( value<0||value>=2 )
            value = 0;
        stand = value;
        PlayerPrefs.SetInt("stand",value);
    }
    private int[] putItem;
    private int[] putItemPower;

    public int GetPutItem(int index)
    {
        if ( index<0 || index>=5 )
            return 0;
        return this.putItem[index];
    }
    public void SetPutItem(int index, int value)
    {
        if ( index<0 || index>=5 )
            return;
        this.putItem[index] = value;

        string key = "putItem" + index;
        PlayerPrefs.SetInt(key,value);
    }
    private int[] haveVisitItem;
    private int[] haveFurniture;
    private int[] haveStill;
    private int[] viewStill;
    private DateTime watchCMTime;

    public DateTime GetWatchCMTime()
    {
        return this.watchCMTime;
    }
    public void SetWatchCMTime( DateTime date )
    {
        this.watchCMTime = date;
        PlayerPrefs.SetString("watchCMTime",this.watchCMTime.ToBinary().ToString());
    }
    private DateTime cleanTime;
    private int catStamina = 0;
    public int GetCatStamina()
    {
        // Reading has a side effect: once 6 hours (21600 s) have passed since catEatTime, positive
        // stamina is reset to 0 and saved.
        if ( this.catStamina > 0 )
        {
            if ( (DateTime.Now - this.catEatTime).TotalSeconds >= 60*60*6 )
                SetCatStamina(0);
        }
        return this.catStamina;
    }
    public void SetCatStamina(int value)
    {
        this.catStamina = value;
        PlayerPrefs.SetInt("catStamina",this.catStamina);
    }
    private DateTime catEatTime;

    public DateTime GetCatEatTime()
    {
        return this.catEatTime;
    }
    public void SetCatEatTime()
    {
        this.catEatTime = DateTime.Now;
        PlayerPrefs.SetString("catEatTime",this.catEatTime.ToBinary().ToString());
    }
    public DateTime GetCleanTime()
    {
        return this.cleanTime;
    }
    public void SetCleanTime()
    {
        this.cleanTime = DateTime.Now;
        PlayerPrefs.SetString("cleanTime",this.cleanTime.ToBinary().ToString());
    }

    private int initNcmb;
    public int GetInitNcmb(){
        return initNcmb;
    }
    public void SetInitNcmb(){
        this.initNcmb = 1;
        PlayerPrefs.SetInt("initNcmb",1);
    }

    private int startupCount;
    public int GetStartupCount() { return this.startupCount; }
    private bool ad = false;
    private bool adInitialized = false;
    public void adInterstitialShow()
    {
        // Shows the interstitial that adInit sets up and loads.
        ADGUnitySDK_i.showInterADG();
    }
    public void adInit()
    {
        // 初期化済みなら何もしない
        if ( adInitialized )
            return;

        // Banner settings are assigned first, then interstitial settings. The interstitial is then
        // initialized and loaded, and only after that is the flag set.
        ADGUnitySDK.IOSLocationID = "YOUR_IOS_BANNER_LOCATION_ID";
        ADGUnitySDK.AndroidLocationID = "YOUR_ANDROID_BANNER_LOCATION_ID";
    
        ADGUnitySDK.AdType = "SP";
        ADGUnitySDK.X = 0;
        ADGUnitySDK.Y = 0;
        ADGUnitySDK.Horizontal = "LEFT";
        ADGUnitySDK.Vertical = "BOTTOM";
        ADGUnitySDK.Margin = new int[]{10,0,0,10};
        ADGUnitySDK.MessageObjName = "AdgenerationCtrl";
        ADGUnitySDK.IsIOSEasyPosition = true;

        ADGUnitySDK_i.IOSInterLocationID = "YOUR_IOS_INTERSTITIAL_LOCATION_ID";
        ADGUnitySDK_i.AndroidInterLocationID = "YOUR_ANDROID_INTERSTITIAL_LOCATION_ID";
        ADGUnitySDK_i.BackgroundType = 0;
        ADGUnitySDK_i.CloseButtonType = 0;
        ADGUnitySDK_i.Span = 0;
        ADGUnitySDK_i.IsPercentage = false;
        ADGUnitySDK_i.IsPreventAccidentClick = false;
        ADGUnitySDK_i.MessageObjName = string.Empty;
        ADGUnitySDK_i.initInterADG();
        ADGUnitySDK_i.loadInterADG();

        adInitialized = true;
    }
    public void adDraw(bool flag)
    {
        flag = false; // 広告削除
    }

    private bool apInit = false;
    public bool GetApInit() { return this.apInit; }
    public void SetApInit() { this.apInit = true; }

    private int pressVisitor;
    public int GetPressVisitor()
    {
        return pressVisitor;
    }
    public void SetPressVisitor( int value )
    {
        this.pressVisitor = value;
        PlayerPrefs.SetInt ("pressVisitor", value);
    }
    private int tutorial;
    public int GetTutorial() { return tutorial; }
    public void SetTutorial(){
        this.tutorial = 1;
        PlayerPrefs.SetInt("tutorial",1);
    }

    /// <summary>
    /// Memory-only flag; the constructor sets it to false, so it resets each launch.
    /// </summary>
    private bool homeInit = false;

    public bool GetHomeInit() {
        return this.homeInit;
    }
    public void SetHomeInit() {
        this.homeInit = true;
    }

    public void SetDialog(string msg)
    {
        GameObject uiRoot = GameObject.Find("UI Root");
        // Expects a UI Root object with Dialog, DialogLabel and DialogCollider children; if one is
        // missing, FindChild returns null and the chained gameObject access throws.
        GameObject dialog = uiRoot.transform.FindChild("Dialog").gameObject;
        dialog.SetActive(true);

        GameObject dialogLabel = dialog.transform.FindChild("DialogLabel").gameObject;
        UILabel label = dialogLabel.GetComponent<UILabel>();
        label.text = ""+msg;

        GameObject uc = GameObject.Find("UI Root");
        GameObject cr = uc.transform.FindChild("DialogCollider").gameObject;
        cr.SetActive(true);
    }
	public void SetError( int err_cd, string err_msg )
	{
		GameObject uiRoot = GameObject.Find("UI Root");
		GameObject dialog = uiRoot.transform.FindChild("Error").gameObject;
		dialog.SetActive(true);
		
		GameObject dialogLabel = dialog.transform.FindChild("ErrorLabel").gameObject;
		UILabel label = dialogLabel.GetComponent<UILabel>();
        // E.g. SetError(3, Timeout) shows ErrorCode:3 with Timeout on the next line.
        label.text = "ErrorCode:"+err_cd+"\n"+err_msg;
	}

    /// <summary>
    /// These values are static, so they are shared by all instances.
    /// </summary>
    private static int init;
    public int GetInit() { return init; }
    public void SetInit() {
        init = 1;
        PlayerPrefs.SetInt("init", 1 );
    }

    private static string guid;
    public string GetGuid() { return guid; }
    public void SetGuid(string value) { 
        guid = value;
        PlayerPrefs.SetString("guid",value);
    }
    private static int[] trophie = new int[16];

    public void Init() {
        // Creates the SystemCtrl scene object on the first call only; later calls keep the
        // existing one.
        if ( systemCtrlObj == null ) {
            systemCtrlObj = new GameObject("SystemCtrl");
        }
    }

    private GameObject systemCtrlObj;

    public SystemCtrl()
    {
        // force orientation
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;

        // Missing int keys read back as 0 and missing string keys read back empty; the date checks
        // below treat an empty string as first run.
        tvTapCount = PlayerPrefs.GetInt("tvTapCount");
        tutorial = PlayerPrefs.GetInt("tutorial");
        goneReview = PlayerPrefs.GetInt("goneReview");
        goneResist = PlayerPrefs.GetInt("goneResist");

        pressVisitor = PlayerPrefs.GetInt("pressVisitor");

        haveFurniture = new int[51];
        for ( int i=0; i<51; i++ )
            haveFurniture[i] = PlayerPrefs.GetInt("haveFurniture" + i);
        lureCount = PlayerPrefs.GetInt("lureCount");

        putVisitItem = PlayerPrefs.GetInt("putVisitItem");
        string date_str = PlayerPrefs.GetString("putVisitItemTime");
        if ( date_str != string.Empty ){
            this.putVisitItemTime = DateTime.FromBinary(Convert.ToInt64(date_str)); 
        }
        else {
            // With no saved time, SetPutVisitItem(0) both stamps the time and resets lureCount,
            // overriding the value just loaded.
            SetPutVisitItem(0);
        }

        haveStill = new int[51];
        viewStill = new int[51];
        for ( int i=0; i<51; i++ ) {
            haveStill[i] = PlayerPrefs.GetInt("haveStill" + i);
            viewStill[i] = PlayerPrefs.GetInt("viewStill" + i);
        }
        coolDownSec = PlayerPrefs.GetInt("coolDownSec");
        string cdt = PlayerPrefs.GetString("coolDonwTime");
        if ( cdt != String.Empty ){
            coolDownTime = DateTime.FromBinary( Convert.ToInt64( cdt ) );
        }
        else {
            // On first run the cooldown ends 16 seconds from now.
            this.SetCoolDownTime( DateTime.Now.AddSeconds(16) );
        }

        pt = PlayerPrefs.GetInt("pt");
        giftCount = PlayerPrefs.GetInt("giftCount");
        gift = new int[128];
        for ( int i=0; i<128; i++ )
        {
            gift[i] = PlayerPrefs.GetInt("gift" + i);
        }

        giftRecord = new int[26];
        for ( int i=0; i<26; i++ )
        {
            giftRecord[i] = PlayerPrefs.GetInt("giftRecord" + i);
        }
        // Item powers start at 0 every launch and are not read from storage.
        this.putItemPower = new int[5];
        for ( int i=0; i<5; i++ )
        {
            this.putItemPower[i] = 0;
        }
        this.visiter = PlayerPrefs.GetInt("visiter");
        string visitTimeStr = PlayerPrefs.GetString("visitTime");
        if ( visitTimeStr != string.Empty )
        {
            this.visitTime = DateTime.FromBinary( Convert.ToInt64(visitTimeStr) );
        }
        else
        {
            this.SetVisitTime(DateTime.Now);
        }

        haveVisitItem = new int[51];
        haveFurniture = new int[51];
        for ( int i=0; i<51; i++ )
            haveVisitItem[i] = PlayerPrefs.GetInt("haveVisitItem" + i);
        for ( int i=0; i<51; i++ )
            haveFurniture[i] = PlayerPrefs.GetInt("haveFurniture" + i);

        this.stand = PlayerPrefs.GetInt("stand");
        this.putItem = new int[5];
        for (int i = 0; i < 5; i++)
        {
            String key = "putItem" + i;
            this.putItem[i] = PlayerPrefs.GetInt(key);
        }

        string watchCM_str = PlayerPrefs.GetString("watchCMTime");
        if ( watchCM_str != string.Empty ){
            watchCMTime = DateTime.FromBinary(Convert.ToInt64(watchCM_str)); 
        }
        else {
            // Defaults to 24 hours ago, so on first run the CM time already lies a full day in the
            // past.
            this.SetWatchCMTime(DateTime.Now.AddHours(-24));
        }

        string catEatTime_str = PlayerPrefs.GetString("catEatTime");
        if ( catEatTime_str != string.Empty ){
            this.catEatTime = DateTime.FromBinary(Convert.ToInt64(catEatTime_str)); 
            // Stamina is read only when a saved eat time exists; otherwise both start fresh, with
            // stamina 19.
            this.catStamina = PlayerPrefs.GetInt("catStamina");
        }
        else {
            this.SetCatEatTime();
            this.SetCatStamina(19);
        }

        string cleanTime_str = PlayerPrefs.GetString("cleanTime");
        if ( cleanTime_str != string.Empty ){
            this.cleanTime = DateTime.FromBinary(Convert.ToInt64(cleanTime_str)); 
        }
        else {
            // On first run the room counts as cleaned now.
            this.SetCleanTime();
        }

        this.initNcmb = PlayerPrefs.GetInt("initNcmb");
        Debug.Log("initNcmb:"+initNcmb);

        this.startupCount = PlayerPrefs.GetInt("StartupCount");
        // A StartupCount of 0 means first launch, and the five put items get the defaults 1, 40,
        // 10, 30 and 20. This must follow the putItem allocation above, because SetPutItem writes
        // into that array.
        if (this.startupCount <= 0){
            SetPutItem(0,1);
            SetPutItem(1,40);
            SetPutItem(2,10);
            SetPutItem(3,30);
            SetPutItem(4,20);
        }
        this.startupCount++;
        PlayerPrefs.SetInt("StartupCount", startupCount);

        this.homeInit = false;
        init = PlayerPrefs.GetInt("init");
        guid = PlayerPrefs.GetString("guid");
        // Loads the 16 trophy flags into the static array.
        for (int i = 0; i < 16; i++)
        {
            String key = "trophie" + i;
            SystemCtrl.trophie[i] = PlayerPrefs.GetInt(key);
        }

        Application.targetFrameRate = 30;

        // Furniture 0, 1, 10, 20, 30 and 40 are marked owned and saved on every launch;
        // haveFurniture must already be allocated.
        SetHaveFurniture(0); 
        SetHaveFurniture(1); 
        SetHaveFurniture(10); 
        SetHaveFurniture(20); 
        SetHaveFurniture(30); 
        SetHaveFurniture(40); 


    }
}
