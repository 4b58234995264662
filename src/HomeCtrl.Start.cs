/*
 * Sets up the home screen once, in Unity's Start callback. It binds named scene objects and their
 * NGUI components to HomeCtrl fields, then parses the visitor, stand, furniture, visit-item and
 * album text tables into arrays. From those it builds rank lists, sorted index lists and a
 * combined shop list. Then it applies saved state from the SystemCtrl singleton: tutorial, placed
 * furniture, visitor, gift count and wait time. The order matters: the furniture index arrays are
 * sized before sortFurniture(true), the shop list is built before sortFurniture(false), and the
 * gameHome and setBelt coroutines start last, so they see every field already set.
 */
using UnityEngine;
using System;

public partial class HomeCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The name loop below writes ManualPage0 to ManualPage6 into slots 0 to 6, so the
        // seven-element array must exist before the loop runs.
        uiSpriteManualPage = new UISprite[7];
		// FindObjectsOfTypeAll also returns inactive objects, which GameObject.Find cannot see,
		// and it can also return non-scene assets. Matching below is by name only. If two objects
		// share a name, whichever comes later in this array overwrites the field.
		GameObject[] objects = Resources.FindObjectsOfTypeAll<GameObject> ();

		//name検出で格納
		foreach (GameObject go in objects) {

            // オブジェクト
            if (go.name == "UI Root" )                  { go.SetActive(true); }
            else if (go.name == "Panel_Menu")           { objPanelMenu = go; }
            else if (go.name == "Panel_ScrollView")     { objPanelScrollView = go; }
            else if (go.name == "Panel_Dialog_TV")      { objPanelDialogTV = go; }
            else if (go.name == "Panel_Dialog_YesNo")   { objPanelDialogYesNo = go; }
            else if (go.name == "Panel_Dialog_Ok")      { objPanelDialogOk = go; }
            else if (go.name == "Panel_Dialog_Basic")   { objPanelDialogBasic = go; }
            else if (go.name == "Panel_Config")         { objPanelConfig = go; }
            else if (go.name == "Panel_Gift")           { objPanelGift = go; }
            else if (go.name == "Panel_Manual")         { objPanelManual = go; }
            else if (go.name == "Panel_ManualOption")   { objPanelManualOption = go; }
            else if (go.name == "PresentIcon")          { objPresentIcon = go; }
            else if (go.name == "ButtonFast")           { Destroy(go); }
            else if (go.name == "MsgRequestReview")     { objMsgRequestReview = go; }
            else if (go.name == "MsgRequestResist")     { objMsgRequestResist = go; }
            else if (go.name == "MsgFooter")            { objMsgFooter = go; }
            else if (go.name == "MsgFooterReview")      { objMsgFooterReview = go; }
            else if (go.name == "MsgFooterResist")      { objMsgFooterResist = go; }

			// その他
			else if (go.name == "SpriteCleanAi")            { uiSpriteCleanAi = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteCleanAkari")         { uiSpriteCleanAkari = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteVisitor")            { objSpriteVisitor = go; uiSpriteVisitor = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteStandVisitResponse") { uiSpriteStandVisitResponse = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteFurnitureTable")     { uiSpriteFurnitureTable = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteFurnitureObje")      { uiSpriteFurnitureObje = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteFurnitureFloor")     { uiSpriteFurnitureFloor = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteFurnitureWall")      { uiSpriteFurnitureWall = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteFurnitureFrame")     { uiSpriteFurnitureFrame = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteLure")               { uiSpriteLure = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteBackground")         { uiSpriteBackground = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteBackgroundFrame")    { uiSpriteBackgroundFrame = go.GetComponent<UISprite>(); }
            else if (go.name == "SpriteVisitor")            { uiSpriteVisitor = go.GetComponent<UISprite>(); }
            else if (go.name == "Base_Dialog_YesNo")        { objBaseDialogYesNo = go; }
            else if (go.name == "Base_Dialog_Ok")           { objBaseDialogOk = go; }
            else if (go.name == "Base_Dialog_Basic_Msg")    { objBaseDialogBasic = go; }
            else if (go.name == "ButtonManual")             { objButtonConfigManual = go; }
            else if (go.name == "ButtonSocial")             { objButtonConfigSocial = go; }
            else if (go.name == "ButtonOfficialWebSite")    { objButtonConfigOfficialWebSite = go; }
            else if (go.name == "ButtonReview")             { objButtonConfigReview = go; }
            else if (go.name == "ButtonConfigAdvice")       { objButtonConfigAdvice = go; }
            else if (go.name == "ButtonSupport")            { objButtonConfigSupport = go; }
            else if (go.name == "LabelBtnConfigAdvice")     { objLabelBtnConfigAdvice = go; uiLabelBtnConfigAdvice = go.GetComponent<UILabel>(); }
            else if (go.name == "LabelBtnConfigSupport")    { objLabelBtnConfigSupport = go; }
            else if (go.name == "ButtonShop")               { objButtonShop = go; }
            else if (go.name == "ButtonMakeover")           { objButtonMakeover = go; }
            else if (go.name == "ButtonChange")             { objButtonChange = go; }
            else if (go.name == "ButtonAlbum")              { objButtonAlbum = go; }
            else if (go.name == "ButtonAdvice")             { objButtonAdvice = go; }
            else if (go.name == "ButtonConfig")             { objButtonConfig = go; }
            else if (go.name == "ButtonMenu")               { objButtonMenu = go; uiSpriteButtonMenu = go.GetComponent<UISprite>(); uiButtonMenu = go.GetComponent<UIButton>(); }
            else if (go.name == "LabelMenu")                { uiLabelMenu = go.GetComponent<UILabel>(); }
            else if (go.name == "ManualOption_Msg")         { uiLabelManualOptionMsg = go.GetComponent<UILabel>(); }
            else if (go.name == "Manual2_L")                { objManual2L = go; }
            else if (go.name == "Manual3_L")                { objManual3L = go; }
            else if (go.name == "Manual3_R")                { objManual3R = go; }
            else if (go.name == "Manual4_L")                { objManual4L = go; }
            else if (go.name == "ManualPage0")              { uiSpriteManualPage[0] = go.GetComponent<UISprite>(); }
            else if (go.name == "ManualPage1")              { uiSpriteManualPage[1] = go.GetComponent<UISprite>(); }
            else if (go.name == "ManualPage2")              { uiSpriteManualPage[2] = go.GetComponent<UISprite>(); }
            else if (go.name == "ManualPage3")              { uiSpriteManualPage[3] = go.GetComponent<UISprite>(); }
            else if (go.name == "ManualPage4")              { uiSpriteManualPage[4] = go.GetComponent<UISprite>(); }
            else if (go.name == "ManualPage5")              { uiSpriteManualPage[5] = go.GetComponent<UISprite>(); }
            else if (go.name == "ManualPage6")              { uiSpriteManualPage[6] = go.GetComponent<UISprite>(); }
            else if (go.name == "ScrollView_Manual")        { objScrollViewManual = go; }
            else if (go.name == "Arrow_L")                  { objArrowL = go; }
            else if (go.name == "Arrow_R")                  { objArrowR = go; }
            else if (go.name == "Arrow_U")                  { objArrowU = go; }
            else if (go.name == "Arrow_D")                  { objArrowD = go; }
            else if (go.name == "ScrollView")               { objScrollView = go; }
            else if (go.name == "ScrollView_Gift")          { objScrollViewGift = go; }
            else if (go.name == "Image_CM")                 { objImageCM = go; }
            else if (go.name == "Image_TV")                 { objImageTV = go; }
            else if (go.name == "TV_Hologram")              { objTVHologram = go; }
            else if (go.name == "Base")                     { objBase = go; }
            else if (go.name == "BaseLong")                 { objBaseLong = go; }
            else if (go.name == "Base_Gift")                { objBaseGift = go; }
            else if (go.name == "Camera_ScrollView")        { objCameraScrollView = go; }
            else if (go.name == "BlackCurtain")             { objBlackCurtain = go; }
            else if (go.name == "Black")                    { objBlack = go; }
            else if (go.name == "BlackBeforeStand")         { objBlackBeforeStand = go; }
            else if (go.name == "BlackBeforeCat")           { objBlackBeforeCat = go; }
            else if (go.name == "Black_Dialog_YesNo")       { objBlackDialogYesNo = go; }
            else if (go.name == "Black_Dialog_Ok")          { objBlackDialogOk = go; }
            else if (go.name == "Black_Dialog_Basic")       { objBlackDialogBasic = go; }
            else if (go.name == "Title_ScrollView")         { objTitleScrollView = go; }
            else if (go.name == "Supply")                   { objSupply = go; }
            else if (go.name == "CategorySupplyName")       { objCategorySupplyName = go; }
            else if (go.name == "MakeoverNameTable")        { objMakeoverNameTable = go; }
            else if (go.name == "MakeoverNameFloor")        { objMakeoverNameFloor = go; }
            else if (go.name == "MakeoverNameWall")         { objMakeoverNameWall = go; }
            else if (go.name == "MakeoverNameCounter")      { objMakeoverNameCounter = go; }
            else if (go.name == "MakeoverNameObje")         { objMakeoverNameObje = go; }
            else if (go.name == "CategoryBase")             { objCategoryBase = go; }
            else if (go.name == "CategoryPop")              { objCategoryPop = go; }
            else if (go.name == "FurniturePowerSum")        { objFurniturePowerSum = go; }
            else if (go.name == "CategorySupply")           { objCategorySupply = go; uiSpriteCategorySupply = go.GetComponent<UISprite>(); uiButtonCategorySupply = go.GetComponent<UIButton>(); }
            else if (go.name == "MakeoverTable")            { objMakeoverTable = go; uiSpriteMakeoverTable = go.GetComponent<UISprite>(); uiButtonMakeoverTable = go.GetComponent<UIButton>(); }
            else if (go.name == "MakeoverWall")             { objMakeoverWall = go; uiSpriteMakeoverWall = go.GetComponent<UISprite>(); uiButtonMakeoverWall = go.GetComponent<UIButton>(); }
            else if (go.name == "MakeoverFloor")            { objMakeoverFloor = go; uiSpriteMakeoverFloor = go.GetComponent<UISprite>(); uiButtonMakeoverFloor = go.GetComponent<UIButton>(); }
            else if (go.name == "MakeoverCounter")          { objMakeoverCounter = go; uiSpriteMakeoverCounter = go.GetComponent<UISprite>(); uiButtonMakeoverCounter = go.GetComponent<UIButton>(); }
            else if (go.name == "MakeoverObje")             { objMakeoverObje = go; uiSpriteMakeoverObje = go.GetComponent<UISprite>(); uiButtonMakeoverObje = go.GetComponent<UIButton>(); }
            else if (go.name == "CategorySupplyImage")      { uiSpriteCategorySupplyImage = go.GetComponent<UISprite>(); }
            else if (go.name == "MakeoverImageTable")       { uiSpriteMakeoverImageTable = go.GetComponent<UISprite>(); }
            else if (go.name == "MakeoverImageWall")        { uiSpriteMakeoverImageWall = go.GetComponent<UISprite>(); }
            else if (go.name == "MakeoverImageFloor")       { uiSpriteMakeoverImageFloor = go.GetComponent<UISprite>(); }
            else if (go.name == "MakeoverImageCounter")     { uiSpriteMakeoverImageCounter = go.GetComponent<UISprite>(); }
            else if (go.name == "MakeoverImageObje")        { uiSpriteMakeoverImageObje = go.GetComponent<UISprite>(); }
            else if (go.name == "Live2D_Canvas_Stand_Ai")   { objLive2DCanvasStandAi = go; }
            else if (go.name == "Dust1")                    { objDust1 = go; }
            else if (go.name == "Dialog_Basic_Msg")         { objDialogBasicMsg = go; }
            else if (go.name == "Dialog_YesNo_Msg")         { objDialogYesNoMsg = go; }
            else if (go.name == "Dialog_Ok_Msg")            { objDialogOkMsg = go; }
            else if (go.name == "MsgHead_Dialog_TV")        { objMsgHead_DialogTV = go; }
			else if (go.name == "SpriteTVMark")             { objTvCm = go; }
			else if (go.name == "Telephone_Mark")           { objTelephoneMark = go; }
			else if (go.name == "PtValue_Gift")             { uiLabelPtValueGift = go.GetComponent<UILabel>();}
            else if (go.name == "PtValue_ScrollView")       { uiLabelPtValueScrollView = go.GetComponent<UILabel>(); }
            else if (go.name == "Button_GiftGet")           { objButtonGiftGet = go;}
            else if (go.name == "BlackBefore")              { objBlackBefore = go; }
            else if (go.name == "SupplyName")               { objSupplyName = go; }
            else if (go.name == "SupplyCountRight")         { objSupplyCountRight = go; }
            else if (go.name == "SupplyImage")              { objSupplyImage = go; }
            else if (go.name == "Pt_ScrollView")            { objPtScrollView = go; }
            else if (go.name == "Lure")                     { objLure = go; }
            else if (go.name == "PresentWindow")            { objPresentWindow = go; }
            else if (go.name == "BackGround")               { spriteRendererBg = go.GetComponent<SpriteRenderer>(); }
            else if (go.name == "BgFrame")                  { spriteRendererFrame = go.GetComponent<SpriteRenderer>(); }
            else if (go.name == "Customer1_Baloon")         { objCustomer1Baloon = go; }
            else if (go.name == "Stand_VisitResponse_Baloon") { objStandVisitResponseBaloon = go; }
            else if (go.name == "Talk_Left")                { objTalkLeft = go; }
            else if (go.name == "Talk_Cat")                 { objTalkCat = go; }
            else if (go.name == "TalkMsg_Left")             { uiLabelTalkMsgLeft = go.GetComponent<UILabel>();}
            else if (go.name == "TalkMsg_Cat")              { uiLabelTalkMsgCat= go.GetComponent<UILabel>();}
            else if (go.name == "CategorySupplyEmpty")      { objCategorySupplyEmpty = go;}
            else if (go.name == "Talk")                     { objTalk = go;}
		}

        // These GameObject.Find lookups return only active objects, and a miss makes the chained
        // GetComponent throw. They run after the loop has called SetActive(true) on "UI Root",
        // which can make objects beneath it findable.
        var objAnnounce = GameObject.Find("Announce");
        GameObject.Find("LabelMenu").GetComponent<UILabel>().text = "MENU";
		var objWebViewAmoad = GameObject.Find("WebViewAmoad");
		webViewAmoad = objWebViewAmoad.GetComponent<WebViewAmoad> ();
        spriteRendererStand = GameObject.Find("StandResponse").GetComponent<SpriteRenderer>();
        spriteRendererChair = GameObject.Find("Chair").GetComponent<SpriteRenderer>();
        spriteRendererLure = GameObject.Find("Lure").GetComponent<SpriteRenderer>();
        spriteRendererFurnitureTable = GameObject.Find("Furniture_Table").GetComponent<SpriteRenderer>();
        spriteRendererFurnitureFloor = GameObject.Find("Furniture_Floor").GetComponent<SpriteRenderer>();
        spriteRendererFurnitureObje = GameObject.Find("Furniture_Obje").GetComponent<SpriteRenderer>();
        spriteRendererFurnitureWall = GameObject.Find("Furniture_Wall").GetComponent<SpriteRenderer>();
        spriteRendererFurnitureCounter = GameObject.Find("Furniture_Counter").GetComponent<SpriteRenderer>();
        objLive2DCanvasCat = GameObject.Find("Live2D_Canvas_Cat");

        // The "p20" to "p70" logs below mark how far Start got, so a failure can be placed in the
        // sequence.
        Debug.Log("HomeCtrl Start");
        
        setBanner();
        Singleton<SoundPlayerVoiceStand>.instance.initHomeCtrl();

        // indexRank holds one counter per frequency rank, 0 to 5 for E to S. Each counter is both
        // the number of visitors filed in that rank so far and the next free slot in that rank's
        // list.
        indexRank = new int [6];
        for (int i = 0; i < 6; i++)
        {
            indexRank[i] = 0;
        }

        // Each rank list holds visitor indexes and has room for 26 entries. If the data file puts
        // more than 26 visitors in one rank, the write in the switch below goes past the end of
        // the array.
        listRankE = new int[26];
        listRankD = new int[26];
        listRankC = new int[26];
        listRankB = new int[26];
        listRankA = new int[26];
        listRankS = new int[26];
        for (int i = 0; i < 26; i++)
        {
            listRankE[i] = 0;
            listRankD[i] = 0;
            listRankC[i] = 0;
            listRankB[i] = 0;
            listRankA[i] = 0;
            listRankS[i] = 0;
        }

        fastMode = false;
        // The texture is sized to a 1920:1080 width for the current height, using integer
        // arithmetic: the multiplication happens first, then the division truncates, then 1 is
        // added. A height of 1080 gives 1921 by 1080. A height of 750 gives 1440000/1080 = 1333,
        // plus 1, so 1334 by 750.
        still = new Texture2D(Screen.height * 1920/1080 + 1, Screen.height);
        // A still ID of -1 is the starting value passed to SetStill before any still has been
        // chosen.
        drawStillID = -1;
        SetStill(drawStillID);
        uiAtlasHomeAlbumIcons = PrefabHomeAlbumIcons.GetComponent<UIAtlas>();

        ChangeStand();
        
        // The visitor renderer is set before checkVisitorClean runs. It is fetched again from the
        // same object further down.
        spriteRendererVisitor = GameObject.Find("Customer1").GetComponent<SpriteRenderer>();
        checkVisitorClean();
        
        var objCustomer1 = GameObject.Find("Customer1");
        objGoodsTable = GameObject.Find("Goods_Table");
		objGoodsWall = GameObject.Find("Goods_Wall");
		objGoodsFloor = GameObject.Find("Goods_Floor");
		objGoodsCounter = GameObject.Find("Goods_Counter");
		objGoodsObje = GameObject.Find("Goods_Obje");

        // Splitting on both "\n" and "\r" with RemoveEmptyEntries means CRLF and LF files both
        // yield one entry per line, and blank lines disappear. On the comma split, the same option
        // drops empty fields, so later columns shift left: "a,1,,3" becomes ["a","1","3"]. Every
        // field in these tables must therefore be non-empty.
        StringSplitOptions stringSplitOptions = StringSplitOptions.RemoveEmptyEntries;
        var strArray = new string[2]{ "\n", "\r" };
        var strArrayComma = new string[1]{ "," };
        var lines = DataVisitor.text.Split(strArray, stringSplitOptions);
        Debug.Log("HomeCtrl p20");
        // A header line plus at least one data row is needed. With only a header, visitor stays
        // unassigned.
        if (lines.Length >= 2)
        {
            visitor = new Visitor[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                if (i <= 0)
                {
                    continue;
                }
                visitor[i - 1] = new Visitor();
                string[] columns = lines[i].Split(strArrayComma, stringSplitOptions);

                visitor[i - 1].name = columns[0];
                // Frequency picks the rank list: 0 is E, 1 is D, 2 is C, 3 is B, 4 is A and 5 is
                // S. Any other value is parsed but filed in no rank. For example, the third data
                // row with frequency 2 stores visitor index 2 in listRankC at indexRank[2], then
                // increments that counter.
                visitor[i - 1].frequency = int.Parse(columns[1]);
                switch(visitor[i - 1].frequency)
                {
                    case 0:
                        listRankE[indexRank[0]] = i - 1;
                        indexRank[0]++;
                        break;
                    case 1:
                        listRankD[indexRank[1]] = i - 1;
                        indexRank[1]++;
                        break;
                    case 2:
                        listRankC[indexRank[2]] = i - 1;
                        indexRank[2]++;
                        break;
                    case 3:
                        listRankB[indexRank[3]] = i - 1;
                        indexRank[3]++;
                        break;
                    case 4:
                        listRankA[indexRank[4]] = i - 1;
                        indexRank[4]++;
                        break;
                    case 5:
                        listRankS[indexRank[5]] = i - 1;
                        indexRank[5]++;
                        break;
                    default:
                        break;
                }
                visitor[i - 1].pt = int.Parse(columns[2]);
                visitor[i - 1].visitorItem = int.Parse(columns[3]);
                // num is a running column cursor. Eight stillID and stillCondition pairs are read
                // from columns 4 to 19: pair 0 uses columns 4 and 5, and pair 7 uses columns 18
                // and 19.
                int num = 4;
                for (int j = 0; j < 8; j++)
                {
                    visitor[i - 1].stillID[j] = int.Parse(columns[num]); num++;
                    visitor[i - 1].stillCondition[j] = int.Parse(columns[num]); num++;
                }
            }
        }

        // Unlike the other tables, stand has no minimum row check. It is always allocated with one
        // slot per line, header included, and only the data rows are filled, shifted down by one.
        lines = DataStand.text.Split(strArray, stringSplitOptions);
        stand = new Stand[lines.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            if (i <= 0)
            {
                continue;
            }
            stand[i - 1] = new Stand();
            string[] columns = lines[i].Split(strArrayComma, stringSplitOptions);
            stand[i - 1].name = columns[0];
            stand[i - 1].path = columns[1];
        }

        lines = DataFurniture.text.Split(strArray, stringSplitOptions);
        // cateTable counts furniture rows by their point column, which acts as a category: 0 is
        // table, 1 is wall, 2 is floor, 3 is counter and 4 is obje. The counts become the lengths
        // of the five sorted arrays.
        int[] cateTable = new int[5];
        for(int i = 0; i < 5; i++)
        {
            cateTable[i] = 0;
        }
        if (lines.Length >= 2)
        {
            furniture = new Furniture[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                if (i <= 0)
                {
                    continue;
                }
                furniture[i - 1] = new Furniture();
                string[] columns = lines[i].Split(strArrayComma, stringSplitOptions);
                // Column layout is sortNo, name, text, power, point and price, followed by two
                // comment strings in columns 6 and 7.
                furniture[i - 1].sortNo = int.Parse(columns[0]);
                furniture[i - 1].name = columns[1];
                furniture[i - 1].text = columns[2];
                furniture[i - 1].power = int.Parse(columns[3]);
                furniture[i - 1].point = int.Parse(columns[4]);
                furniture[i - 1].price = int.Parse(columns[5]);
                // A point outside 0 to 4 is still stored, but that row is counted in no category,
                // so it gets no slot in any sorted category array.
                if(furniture[i - 1].point >= 0 && furniture[i - 1].point < 5)
                {
                    cateTable[furniture[i - 1].point]++;
                }
                int num = 6;
                for (int j = 0; j < 2; j++)
                {
                    furniture[i - 1].comment[j] = columns[num]; num++;
                }
            }
            // Each category array is sized exactly to its count before sortFurniture(true) is
            // called, so the arrays must exist at this point. If the furniture table has no data
            // rows, these arrays stay unassigned, and the shop loops further down depend on them.
            sortedFurnitureTable = new int[cateTable[0]];
            sortedFurnitureWall = new int[cateTable[1]];
            sortedFurnitureFloor = new int[cateTable[2]];
            sortedFurnitureCounter = new int[cateTable[3]];
            sortedFurnitureObje = new int[cateTable[4]];
            sortFurniture(true);
        }

        lines = DataVisitItem.text.Split(strArray, stringSplitOptions);
        if (lines.Length >= 2)
        {
            visitItem = new VisitItem[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                if (i <= 0)
                {
                    continue;
                }
                visitItem[i - 1] = new VisitItem();
                string[] columns = lines[i].Split(strArrayComma, stringSplitOptions);
                // Column layout is sortNo, name, durationCount, specialTarget, specialValue,
                // power, price and notForSale, with two comment strings in columns 8 and 9.
                visitItem[i - 1].sortNo = int.Parse(columns[0]);
                visitItem[i - 1].name = columns[1];
                visitItem[i - 1].durationCount = int.Parse(columns[2]);
                visitItem[i - 1].specialTarget = int.Parse(columns[3]);
                visitItem[i - 1].specialValue = int.Parse(columns[4]);
                visitItem[i - 1].power = int.Parse(columns[5]);
                visitItem[i - 1].price = int.Parse(columns[6]);
                visitItem[i - 1].notForSale = int.Parse(columns[7]);
                for (int j = 0; j < 2; j++)
                {
                    visitItem[i - 1].comment[j] = columns[8 + j];
                }
            }

            // sortedVisitItem begins as the identity order 0 to n-1 over the n data rows. Only
            // this index list is reordered; visitItem itself keeps file order.
            sortedVisitItem = new int[lines.Length - 1];
            for (int i = 0; i < lines.Length - 1; i++)
            {
                sortedVisitItem[i] = i;
            }
            // This is a bubble sort of the index list by ascending sortNo. It stops after a pass
            // with no swaps, or after 1024 passes, which is enough for up to 1025 items. The
            // strict > keeps equal sortNo values in file order. For example, sortNo values 3, 1, 2
            // at indexes 0, 1, 2 end as the order [1, 2, 0].
            for (int j = 0; j < 1024; j++)
            {
                bool flag = false;
                for (int i = 1; i < lines.Length - 1; i++)
                {
                    if (visitItem[sortedVisitItem[i - 1]].sortNo > visitItem[sortedVisitItem[i]].sortNo)
                    {
                        int tmp = sortedVisitItem[i - 1]; sortedVisitItem[i - 1] = sortedVisitItem[i]; sortedVisitItem[i] = tmp; flag = true;
                    }
                }
                if (!flag)
                {
                    break;
                }
            }
            // A second bubble pass moves entries named "-" behind every other entry. The relative
            // order of both groups is kept. For example, names [-, x, y] end ordered [x, y, -].
            for (int j = 0; j < 1024; j++)
            {
                bool flag = false;
                for (int i = 1; i < lines.Length - 1; i++)
                {
                    if (visitItem[sortedVisitItem[i - 1]].name == "-" && visitItem[sortedVisitItem[i]].name != "-")
                    {
                        int tmp = sortedVisitItem[i - 1]; sortedVisitItem[i - 1] = sortedVisitItem[i]; sortedVisitItem[i] = tmp; flag = true;
                    }
                }

                if (!flag)
                {
                    break;
                }
            }
        }

        // Only the first column, the name, is read for each album row.
        lines = DataAlbum.text.Split(strArray, stringSplitOptions);
        if (lines.Length >= 2)
        {
            album = new Album[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                if (i <= 0)
                {
                    continue;
                }

                album[i - 1] = new Album();
                string[] columns = lines[i].Split(strArrayComma, stringSplitOptions);
                album[i - 1].name = columns[0];
            }
        }

        // sortedShopItem lists visit items as plain indexes and furniture as index plus 10000, so
        // code that reads the list can tell the two kinds apart. indexShop ends as the number of
        // entries filled.
        indexShop = 0;
        sortedShopItem = new int[51 + 51];
        // This loop reads sortedVisitItem[0] to [50], so the visit-item table needs at least 51
        // data rows. It also needs the "-" entries already moved to the end, since it takes its
        // candidates from the front of the sorted order.
        for (int i = 0; i < 51; i++)
        {
            // Index 0 and indexes of 51 and above are left out of the shop. So are items flagged
            // notForSale and items with sortNo of 1000 or more.
            if (sortedVisitItem[i] <= 0 || sortedVisitItem[i] >= 51)
            {
                continue;
            }
            if (visitItem[sortedVisitItem[i]].notForSale > 0)
            {
                continue;
            }
            if (visitItem[sortedVisitItem[i]].sortNo >= 1000)
            {
                continue;
            }
            sortedShopItem[indexShop] = sortedVisitItem[i];
            indexShop++;
        }
        // Furniture is added one category at a time in the order table, wall, floor, counter,
        // obje. Each uses the same rules: index 1 to 50, sortNo below 1000, and a positive price.
        for (int i = 0; i < sortedFurnitureTable.Length; i++)
        {
            if (sortedFurnitureTable[i] <= 0 || sortedFurnitureTable[i] >= 51)
            {
                continue;
            }
            if (furniture[sortedFurnitureTable[i]].sortNo >= 1000)
            {
                continue;
            }
            if (furniture[sortedFurnitureTable[i]].price <= 0)
            {
                continue;
            }
            // Furniture index 7, for example, is stored as 10007.
            sortedShopItem[indexShop] = sortedFurnitureTable[i] + 10000;
            indexShop++;
        }
        for (int i = 0; i < sortedFurnitureWall.Length; i++)
        {
            if (sortedFurnitureWall[i] <= 0 || sortedFurnitureWall[i] >= 51)
            {
                continue;
            }
            if (furniture[sortedFurnitureWall[i]].sortNo >= 1000)
            {
                continue;
            }
            if (furniture[sortedFurnitureWall[i]].price <= 0)
            {
                continue;
            }
            sortedShopItem[indexShop] = sortedFurnitureWall[i] + 10000;
            indexShop++;
        }
        for (int i = 0; i < sortedFurnitureFloor.Length; i++)
        {
            if (sortedFurnitureFloor[i] <= 0 || sortedFurnitureFloor[i] >= 51)
            {
                continue;
            }
            if (furniture[sortedFurnitureFloor[i]].sortNo >= 1000)
            {
                continue;
            }
            if (furniture[sortedFurnitureFloor[i]].price <= 0)
            {
                continue;
            }
            sortedShopItem[indexShop] = sortedFurnitureFloor[i] + 10000;
            indexShop++;
        }
        for (int i = 0; i < sortedFurnitureCounter.Length; i++)
        {
            if (sortedFurnitureCounter[i] <= 0 || sortedFurnitureCounter[i] >= 51)
            {
                continue;
            }
            if (furniture[sortedFurnitureCounter[i]].sortNo >= 1000)
            {
                continue;
            }
            if (furniture[sortedFurnitureCounter[i]].price <= 0)
            {
                continue;
            }
            sortedShopItem[indexShop] = sortedFurnitureCounter[i] + 10000;
            indexShop++;
        }
        for (int i = 0; i < sortedFurnitureObje.Length; i++)
        {
            if (sortedFurnitureObje[i] <= 0 || sortedFurnitureObje[i] >= 51)
            {
                continue;
            }
            if (furniture[sortedFurnitureObje[i]].sortNo >= 1000)
            {
                continue;
            }
            if (furniture[sortedFurnitureObje[i]].price <= 0)
            {
                continue;
            }
            sortedShopItem[indexShop] = sortedFurnitureObje[i] + 10000;
            indexShop++;
        }
        // The shop list above was built from the order that sortFurniture(true) produced.
        // sortFurniture(false) runs only after that list is complete.
        sortFurniture(false);

        objStand = GameObject.Find("Live2D_Canvas_Stand");
        // The stand's starting local position is recorded here, before the stand is moved or
        // hidden.
        posStandInit = objStand.transform.localPosition;
        disableStand = false;
        
        Debug.Log("HomeCtrl p30");
        // The instantiated label prefab is not kept in a field.
        Instantiate(PrefabItemLabel);
        uiScrollView = objScrollView.GetComponent<UIScrollView>();
        uiPanel = objScrollView.GetComponent<UIPanel>();
        // The talk sprite's message is set up and its alpha set to fully opaque, then the talk
        // object is hidden until it is needed.
        uiSpriteTalk = objTalk.GetComponent<UISprite>();
        initTalkMsg();
        uiSpriteTalk.alpha = 1;
        objTalk.SetActive(false);

        // The telephone mark shows whenever at least one gift is waiting, and is hidden otherwise.
        if (Singleton<SystemCtrl>.instance.GetGiftCount() >= 1)
        {
            objTelephoneMark.SetActive(true);
        }
        else
        {
            objTelephoneMark.SetActive(false);
        }

        firstRequest = 0;

        // A tutorial value of 0 or less takes the first-run path. It shows the stand character,
        // moves and scales the cat, sets the cat's eat time and stamina to 19, and grants 600
        // points. It then starts the Tutorial coroutine by name. That coroutine runs up to its
        // first yield right away, before the rest of Start has finished.
        if (Singleton<SystemCtrl>.instance.GetTutorial() <= 0)
        {
            objLive2DCanvasStandAi.SetActive(true);
            objLive2DCanvasCat.transform.localPosition = new Vector3(0.2f, -4.0f, -5.9f);
            objLive2DCanvasCat.transform.localScale = new Vector3(0.4f, 1.0f, 0.4f);
            Singleton<SystemCtrl>.instance.SetCatEatTime();
            Singleton<SystemCtrl>.instance.SetCatStamina(19);
            objTalk.SetActive(false);

            Singleton<SystemCtrl>.instance.AddPt(600);

            doTutorial = 1;
            StartCoroutine("Tutorial");
        }
        else
        {
            // On later runs, doTutorial is 0 and the tutorial stand character stays hidden.
            doTutorial = 0;
            objLive2DCanvasStandAi.SetActive(false);
        }

        // Each of the five placement slots copies the power of the furniture placed in it, looked
        // up by furniture index. So furniture must be loaded, and each saved slot must hold a
        // valid index.
        for (int i = 0; i < 5; i++)
        {
            Singleton<SystemCtrl>.instance.SetPutItemPower(i, furniture[Singleton<SystemCtrl>.instance.GetPutItem(i)].power);
        }

        spriteRendererVisitor = objCustomer1.GetComponent<SpriteRenderer>();
        // A saved visitor outside 0 to 25 falls back to sprite 0, which keeps the VisitorSprite
        // lookup in range.
        if (Singleton<SystemCtrl>.instance.GetVisiter() < 0 || Singleton<SystemCtrl>.instance.GetVisiter() >= 26)
        {
            spriteRendererVisitor.sprite = VisitorSprite[0];
        }
        else
        {
            spriteRendererVisitor.sprite = VisitorSprite[Singleton<SystemCtrl>.instance.GetVisiter()];
        }
        Debug.Log("HomeCtrl p40");
        // When enableResponseVisitor is set, the visitor starts fully transparent: white tint with
        // alpha 0.
        if (enableResponseVisitor)
        {
            visitorAlpha = 0;
            spriteRendererVisitor.color = new Color(1, 1, 1, visitorAlpha);
        }

        setVisitFactor();

        waitTimeVisitor = Singleton<SystemCtrl>.instance.GetWaitTimeVisitor();
        
        var objMainCamera = GameObject.Find("Main Camera");
        worldCamera = objMainCamera.GetComponent<Camera>();
        // The orthographic size depends on aspect ratio: (331 - 100 × width/height) / 18. At 16:9
        // (1.778) this gives (331 - 177.8) / 18 ≈ 8.51. At 4:3 (1.333) it gives (331 - 133.3) / 18
        // ≈ 10.98. Narrower screens therefore get a larger size.
        worldCamera.orthographicSize = (331 - 100 * ((float)Screen.width/Screen.height)) / 18;
        
        announceIndex = 0;
        // initAnnounceX stores the label's starting x position, so the announcement can be put
        // back there later. announceIndex starts at 0.
        uiLabelAnnounce = objAnnounce.GetComponent<UILabel>();
        uiLabelAnnounce.text = "ARIAカンパニーへようこそ！";
        initAnnounceX = uiLabelAnnounce.transform.localPosition.x;

        Debug.Log("HomeCtrl p50");
        // Ads are initialised before they are drawn.
        Singleton<SystemCtrl>.instance.adInit();
        Singleton<SystemCtrl>.instance.adDraw(true);

        Debug.Log("HomeCtrl p60");

        webViewAmoad.StartWebViewAmoad();
        
        Debug.Log("HomeCtrl p70");
		
        // Placement slots map to renderers as 0 table, 1 wall, 2 floor, 3 counter and 4 obje, the
        // same order as the furniture point categories. PutItemSprite is indexed by furniture
        // index.
        spriteRendererFurnitureTable.sprite = PutItemSprite[Singleton<SystemCtrl>.instance.GetPutItem(0)];
        spriteRendererFurnitureWall.sprite = PutItemSprite[Singleton<SystemCtrl>.instance.GetPutItem(1)];
        spriteRendererFurnitureObje.sprite = PutItemSprite[Singleton<SystemCtrl>.instance.GetPutItem(4)];
        spriteRendererFurnitureCounter.sprite = PutItemSprite[Singleton<SystemCtrl>.instance.GetPutItem(3)];
        spriteRendererFurnitureFloor.sprite = PutItemSprite[Singleton<SystemCtrl>.instance.GetPutItem(2)];

        // Both Mars time-zone values are reset to 0 before setTimeZone runs.
        timeZoneMars = 0; timeZoneMarsBgm = 0;
        setTimeZone();
        setLure();
        uiScrollViewGift = objScrollViewGift.GetComponent<UIScrollView>();
        uiPanelGift = objScrollViewGift.GetComponent<UIPanel>();
        
        Debug.Log("HomeCtrl Start End");
        
        // The main loop coroutines start last. Each runs up to its first yield immediately, so
        // they must see all the fields set above.
        StartCoroutine("gameHome");
        StartCoroutine("setBelt");
    }
    
}
