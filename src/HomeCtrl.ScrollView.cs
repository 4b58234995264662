/*
 * Builds the contents of the home screen's scrollable panels for one of six `type` modes: 0 album,
 * 1 supply items, 2 shop, 3 stand change, 4 furniture for the slot in `selectPoint`, and 5 gift
 * history. Every object left by the previous call whose name contains "item" is destroyed first,
 * and the header sprites and category buttons are set for the chosen mode. A switch then either
 * sets `maxItem` or, for gifts, builds the rows directly. A shared loop then lays out the cells in
 * a two-row grid, counting them in the field `itemCount`. At the end the method swaps the base
 * sprite and resets the scroll position. The fields `selectPoint`, `skipScrollViewPos` and
 * `tutorial` are read here, and `disableStand` and `skipScrollViewPos` are written.
 */
using UnityEngine;

public partial class HomeCtrl : MonoBehaviour
{

    //===============================
    //メソッド

    //スクロールビュー設定
    void setScrollView(int type)
    {
        // All four arrows start hidden on every call. Later in this method only the left and right
        // arrows are moved, and none of them is shown again here.
        objArrowL.SetActive(false);
        objArrowR.SetActive(false);
        objArrowU.SetActive(false);
        objArrowD.SetActive(false);

        // Furniture mode needs a slot to list. With no slot selected (a negative `selectPoint`),
        // the call falls back to the supply list, so every later `type == 4` check sees 1 instead.
        if (type == 4 && selectPoint < 0) type = 1;
        //ptスクロール

        if (type == 2) objPtScrollView.SetActive(true);
        else objPtScrollView.SetActive(false);

        //要素数
        itemCount = 0;

        //その他
        int maxItem = 0;				//表示要素最大数

        //すでにある要素削除
        GameObject[] objects = Resources.FindObjectsOfTypeAll<GameObject>();
        // `FindObjectsOfTypeAll` also returns inactive objects. Because of that, cells under a
        // hidden panel are still cleared. Each cell, label and star made below gets a name
        // containing "item", so it will be removed by the next call.
        foreach (GameObject obj in objects)
        {
            if (obj.name.Contains("item"))
            {
                // Unity's `Destroy` takes effect at the end of the frame, not at once. The search
                // above ran before any new cells were made, so the objects created later in this
                // call are never caught by it.
                Destroy(obj);
            }
        }

        // Layout sizes below are worked out as percentages of this sprite's width and height. Gift
        // mode replaces it with the gift panel's base. For types 1 and 4 it is still used for
        // sizing even though it is disabled at the end.
        UISprite baseSprite = objBase.GetComponent<UISprite>();

        //プレミアム家具の星
        if(type == 4 || type == 1)
        {
                // Supply and furniture modes show a row of 15 stars that reflects the total power
                // of the furniture now placed.
                objFurniturePowerSum.SetActive(true);
                UISprite uiSprite = objFurniturePowerSum.GetComponent<UISprite>();

                for(int i=0; i<15; i++){
                        GameObject star = null;
                        // Stars up to the power sum are filled and the rest are empty. For
                        // example, a sum of 3 fills stars 0, 1 and 2 and leaves 12 empty. A sum of
                        // 15 or more fills the whole row.
                        if(Singleton<SystemCtrl>.instance.GetPutItemPowerSum() >= i+1)
                        {
                                star = Instantiate(PrefabItemStar) as GameObject;
                        }else{
                                star = Instantiate(PrefabItemStarEmpty) as GameObject;
                        }

                        UISprite sprite = star.GetComponent<UISprite>();
                        sprite.depth = 10004;

                        star.transform.parent = objFurniturePowerSum.transform;
                        sprite.width = uiSprite.width * 5 / 100;
                        sprite.height = uiSprite.height * 55 / 100;
                        // Integer maths spaces the stars `width/19` apart, starting left of
                        // centre. For a width of 1900 that gives steps of 100 and an offset of 578
                        // (74100/128 truncated), so star 0 sits at x = -578 and star 14 at x =
                        // 822.
                        star.transform.localPosition = new Vector3(uiSprite.width / 19 * i - uiSprite.width * 39 / 128, 0);
                        star.transform.localScale = new Vector3(1f, 1f);
                        // `itemCount` is still 0 here, so these names run from "itemStarFP0_0" to
                        // "itemStarFP0_14". They contain "item", so the cleanup on the next call
                        // removes them.
                        star.name = "itemStarFP" + itemCount + "_" + i;
                }
        }else{
                objFurniturePowerSum.SetActive(false);
        }

        // Everything category-related is hidden first, and then only supply and furniture modes
        // show it again. Other modes never leave stale category buttons visible.
        objSupply.SetActive(false);
        objCategoryBase.SetActive(false);
        objCategoryPop.SetActive(false);
        objCategorySupply.SetActive(false);
        objMakeoverTable.SetActive(false);
        objMakeoverWall.SetActive(false);
        objMakeoverFloor.SetActive(false);
        objMakeoverCounter.SetActive(false);
        objMakeoverObje.SetActive(false);
        {
            UISprite uisprite = objTitleScrollView.GetComponent<UISprite>();
            if (type == 1 || type == 4)
            {
                objCategoryBase.SetActive(true);
                objCategoryPop.SetActive(true);
                objCategorySupply.SetActive(true);
                objMakeoverTable.SetActive(true);
                objMakeoverWall.SetActive(true);
                objMakeoverFloor.SetActive(true);
                objMakeoverCounter.SetActive(true);
                objMakeoverObje.SetActive(true);
                uisprite.spriteName = "makeover_title";

                // Sprite names are padded to two digits. For example, item 7 becomes "visititem07"
                // and item 12 becomes "visititem12". The same pattern is used for the furniture
                // icons below.
                if (Singleton<SystemCtrl>.instance.GetPutVisitItem() < 10) uiSpriteCategorySupplyImage.spriteName = "visititem0" + Singleton<SystemCtrl>.instance.GetPutVisitItem();
                else uiSpriteCategorySupplyImage.spriteName = "visititem" + Singleton<SystemCtrl>.instance.GetPutVisitItem();
                // The remaining uses of the placed supply item are its `durationCount` minus the
                // lure count. At 0 or below the icon is cleared and the warning hidden. At 1 or 2
                // the warning is shown, but only for an item id of 1 or more. Above 2 the warning
                // is hidden. For example, a duration of 10 with 8 lures leaves 2, which shows the
                // warning.
                if (visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].durationCount - Singleton<SystemCtrl>.instance.GetLureCount() <= 0)
                {
                    uiSpriteCategorySupplyImage.spriteName = "";
                    objCategorySupplyEmpty.SetActive(false);
                } else if (visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].durationCount - Singleton<SystemCtrl>.instance.GetLureCount() <= 2 && Singleton<SystemCtrl>.instance.GetPutVisitItem() >= 1)
                {
                    objCategorySupplyEmpty.SetActive(true);
                } else
                {
                    objCategorySupplyEmpty.SetActive(false);
                }

                // The five `GetPutItem` indices 0 to 4 match the table, wall, floor, counter and
                // object slots. These are the same indices `selectPoint` uses when type 4 picks a
                // sorted array.
                if (Singleton<SystemCtrl>.instance.GetPutItem(0) < 10) uiSpriteMakeoverImageTable.spriteName = "Furniture_0" + Singleton<SystemCtrl>.instance.GetPutItem(0);
                else uiSpriteMakeoverImageTable.spriteName = "Furniture_" + Singleton<SystemCtrl>.instance.GetPutItem(0);
                if (Singleton<SystemCtrl>.instance.GetPutItem(1) < 10) uiSpriteMakeoverImageWall.spriteName = "Furniture_0" + Singleton<SystemCtrl>.instance.GetPutItem(1);
                else uiSpriteMakeoverImageWall.spriteName = "Furniture_" + Singleton<SystemCtrl>.instance.GetPutItem(1);
                if (Singleton<SystemCtrl>.instance.GetPutItem(2) < 10) uiSpriteMakeoverImageFloor.spriteName = "Furniture_0" + Singleton<SystemCtrl>.instance.GetPutItem(2);
                else uiSpriteMakeoverImageFloor.spriteName = "Furniture_" + Singleton<SystemCtrl>.instance.GetPutItem(2);
                if (Singleton<SystemCtrl>.instance.GetPutItem(3) < 10) uiSpriteMakeoverImageCounter.spriteName = "Furniture_0" + Singleton<SystemCtrl>.instance.GetPutItem(3);
                else uiSpriteMakeoverImageCounter.spriteName = "Furniture_" + Singleton<SystemCtrl>.instance.GetPutItem(3);
                if (Singleton<SystemCtrl>.instance.GetPutItem(4) < 10) uiSpriteMakeoverImageObje.spriteName = "Furniture_0" + Singleton<SystemCtrl>.instance.GetPutItem(4);
                else uiSpriteMakeoverImageObje.spriteName = "Furniture_" + Singleton<SystemCtrl>.instance.GetPutItem(4);

                // Set here for both supply and furniture modes. Case 1 below sets it again.
                disableStand = true;
            }
            switch (type)
            {
                case 0:
                    uisprite.spriteName = "album_title";
                    // The album always has a fixed 51 cells, from index 0 to 50.
                    maxItem = 51;
                    break;
                case 1:
                    disableStand = true;
                    // The supply grid may stop before this length: it ends at the first entry
                    // whose name is "-".
                    maxItem = sortedVisitItem.Length;
                    break;
                case 2:
                    uisprite.spriteName = "shop_title";
                    // `indexShop` caps the shop to that many entries of `sortedShopItem`. The
                    // point balance shown above the list is refreshed each time the shop is built.
                    maxItem = indexShop;

                    uiLabelPtValueScrollView.text = Singleton<SystemCtrl>.instance.GetPt() + " pt";
                    break;
                case 3:
                    uisprite.spriteName = "change_title";
                    // The stand-change list has exactly two cells, with sprites "cc_01" and
                    // "cc_02".
                    maxItem = 2;
                    break;
                case 4:
                    // Each slot has its own sorted furniture array. A `selectPoint` above 4
                    // matches no case, so `maxItem` stays 0 and the grid below stays empty.
                    switch (selectPoint)
                    {
                        case 0:
                            maxItem = sortedFurnitureTable.Length;
                            break;
                        case 1:
                            maxItem =sortedFurnitureWall.Length;
                            break;
                        case 2:
                            maxItem = sortedFurnitureFloor.Length;
                            break;
                        case 3:
                            maxItem = sortedFurnitureCounter.Length;
                            break;
                        case 4:
                            maxItem = sortedFurnitureObje.Length;
                            break;
                    }
                    break;
                case 5:
                    uiLabelPtValueGift.text = Singleton<SystemCtrl>.instance.GetPt() + " pt";
                    // Gift rows are sized from the gift panel's base rather than the main one.
                    // `maxItem` stays 0 in this mode, so the shared grid loop adds nothing.
                    baseSprite = objBaseGift.GetComponent<UISprite>();
                    // This copies the stored per-visitor gift records for visitor ids 0 to 25, so
                    // the running count below can start from them.
                    int[] visitorCount = new int[26];
                    for(int i=0; i<26; i++) visitorCount[i] = Singleton<SystemCtrl>.instance.GetGiftRecord(i);
                    // There is one row per recorded gift. Each row is an icon with a detail panel
                    // holding three labels, and `itemCount` counts the rows.
                    for (int i = 0; i < Singleton<SystemCtrl>.instance.GetGiftCount(); i++)
                    {
                        GameObject info = (GameObject)Instantiate(PrefabItemGiftIcon);
                        UIDragScrollView drag = info.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollViewGift.GetComponent<UIScrollView>();
                        UISprite uiSprite = info.GetComponent<UISprite>();
                        if (Singleton<SystemCtrl>.instance.GetGiftVisitorID(i) < 10)
                        {
                            // Face sprite ids below 10 get a leading zero. For example, visitor 4
                            // uses "04_face".
                            uiSprite.spriteName = "0"+Singleton<SystemCtrl>.instance.GetGiftVisitorID(i)+"_face";
                        }else{
                            uiSprite.spriteName = Singleton<SystemCtrl>.instance.GetGiftVisitorID(i)+"_face";
                        }
                        uiSprite.depth = 10001;
                        info.transform.parent = objScrollViewGift.transform;
                        uiSprite.width = baseSprite.width * 13 / 100;
                        uiSprite.height = baseSprite.height * 16 / 100;
                        // Rows are stacked downward in steps of 35/200 of the base height,
                        // starting 53/200 above centre. For example, with a height of 800, row 0
                        // sits at y = 212 and row 1 at y = 72.
                        info.transform.localPosition = new Vector3(-baseSprite.width * 32 / 100, -i * (baseSprite.height * 35 / 200) + baseSprite.height * 53 / 200);

                        info.transform.localScale = new Vector3(1f, 1f);
                        BoxCollider collider = info.GetComponent<BoxCollider>();
                        collider.size = new Vector3(uiSprite.width, uiSprite.height);
                        info.name = "item" + itemCount;

                        GameObject detail = (GameObject)Instantiate(PrefabItemGiftDetail);
                        drag = detail.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollViewGift.GetComponent<UIScrollView>();
                        uiSprite = detail.GetComponent<UISprite>();
                        uiSprite.depth = 10001;
                        // The detail panel and its labels are children of the icon. Their
                        // positions are relative to the icon, so they move with its row.
                        detail.transform.parent = info.transform;
                        uiSprite.width = baseSprite.width * 62 / 100;
                        uiSprite.height = baseSprite.height * 16 / 100;
                        detail.transform.localPosition = new Vector3(baseSprite.width * 39 / 100, 0);
                        detail.transform.localScale = new Vector3(1f, 1f);
                        collider = detail.GetComponent<BoxCollider>();
                        collider.size = new Vector3(uiSprite.width, uiSprite.height);
                        UISprite baseSpriteDetail = detail.GetComponent<UISprite>();
                        detail.name = "itemDetail" + itemCount;

                        GameObject name = (GameObject)Instantiate(PrefabItemLabel);
                        drag = name.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollViewGift.GetComponent<UIScrollView>();
                        UILabel uiLabel = name.GetComponent<UILabel>();
                        uiLabel.text = visitor[Singleton<SystemCtrl>.instance.GetGiftVisitorID(i)].name;
                        // A visitor named "-" has no proper name. The label then falls back to the
                        // literal prefix followed by the visitor id.
                        if (uiLabel.text == "-")
                        {
                            uiLabel.text = "観光客" + Singleton<SystemCtrl>.instance.GetGiftVisitorID(i);
                        }
                        uiLabel.depth = 10002;
                        uiLabel.spacingX = -2;
                        uiLabel.fontSize = 38;
                        name.transform.parent = detail.transform;
                        uiLabel.pivot = UIWidget.Pivot.Top;
                        uiLabel.width = baseSpriteDetail.width * 58 / 100;
                        uiLabel.height = baseSpriteDetail.height * 36 / 100;
                        name.transform.localPosition = new Vector3(-baseSpriteDetail.width * 21 / 100, baseSpriteDetail.height * 32 / 100);
                        name.transform.localScale = new Vector3(1f, 1f);
                        name.name = "itemName" + itemCount;

                        GameObject pt = (GameObject)Instantiate(PrefabItemLabel);
                        drag = pt.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollViewGift.GetComponent<UIScrollView>();
                        uiLabel = pt.GetComponent<UILabel>();
                        // The visitor's base points are scaled by `getGiftCountFactor` for that
                        // visitor, and the decimal part is dropped when shown. For example, 150
                        // times a factor of 1.5 shows "225pt".
                        float ptValue = visitor[Singleton<SystemCtrl>.instance.GetGiftVisitorID(i)].pt * getGiftCountFactor(Singleton<SystemCtrl>.instance.GetGiftVisitorID(i));
                        uiLabel.text = (int)ptValue + "pt";
                        uiLabel.depth = 10002;
                        uiLabel.spacingX = -2;
                        uiLabel.fontSize = 38;
                        pt.transform.parent = detail.transform;
                        uiLabel.pivot = UIWidget.Pivot.Top;
                        uiLabel.width = baseSpriteDetail.width * 70 / 100;
                        uiLabel.height = baseSpriteDetail.height * 48 / 100;
                        pt.transform.localPosition = new Vector3(-baseSpriteDetail.width * 21 / 100, -baseSpriteDetail.height * 9 / 100);
                        pt.transform.localScale = new Vector3(1f, 1f);
                        pt.name = "itemPoint" + itemCount;

                        GameObject numberLabel = (GameObject)Instantiate(PrefabItemLabel);
                        drag = numberLabel.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollViewGift.GetComponent<UIScrollView>();
                        uiLabel = numberLabel.GetComponent<UILabel>();
                        // The count is raised before it is shown, so the stored record plus this
                        // row's position among that visitor's gifts gives the ordinal. For
                        // example, a stored 2 with two gifts from the same visitor shows 3 and
                        // then 4.
                        visitorCount[Singleton<SystemCtrl>.instance.GetGiftVisitorID(i)]++;
                        uiLabel.text = ""+ visitorCount[Singleton<SystemCtrl>.instance.GetGiftVisitorID(i)] + "回目";
                        uiLabel.depth = 10002;
                        uiLabel.spacingX = -2;
                        uiLabel.fontSize = 36;
                        numberLabel.transform.parent = detail.transform;
                        uiLabel.pivot = UIWidget.Pivot.TopRight;
                        uiLabel.width = baseSpriteDetail.width * 30 / 100;
                        uiLabel.height = baseSpriteDetail.height * 36 / 100;
                        numberLabel.transform.localPosition = new Vector3(baseSpriteDetail.width * 45 / 100, baseSpriteDetail.height * 32 / 100);
                        numberLabel.transform.localScale = new Vector3(1f, 1f);
                        numberLabel.name = "itemVisitCount" + itemCount;

                        // This counts gift rows only. The grid loop below compares it against
                        // `maxItem` (0) and stops at once.
                        itemCount++;
                    }

                    break;
            }
            // The outer loop walks columns `i` and the inner loop walks rows `j`. The bound
            // `itemCount / 2 + 1` is checked again after each column, so it keeps growing while
            // cells are added. A break in the inner loop at j = 0 (itemCount = 2i) or at j = 1
            // (itemCount = 2i+1) makes the next check fail, so any break ends the whole grid.
            for (int i = 0; i < itemCount / 2 + 1; i++)
                {
                    // The grid stops once `itemCount` reaches `maxItem`. For example, with
                    // `maxItem` 5, columns 0 and 1 are filled and column 2 gets only its top cell.
                    if (maxItem <= itemCount) break;
                    for (int j = 0; j < 2; j++)
                    {
                        if (maxItem <= itemCount) break;
                        bool stickStar = false;
                        // In supply mode the list ends at the first visit item named "-". Any
                        // entries after it in `sortedVisitItem` are not shown.
                        if (type == 1 && visitItem[sortedVisitItem[itemCount]].name == "-") break;
                        if (type == 4)
                        {
                            if (selectPoint == 0)
                            {
                                // Index 0 is always shown even if its id is 0 or below. From index
                                // 1 on, an id of 0 or below ends the list, as does a furniture
                                // entry named "-".
                                if (itemCount > 0 && (sortedFurnitureTable[itemCount] <= 0)) break;
                                if (furniture[sortedFurnitureTable[itemCount]].name == "-") break;
                                // This marks the slot's currently placed furniture with a badge,
                                // but never at index 0.
                                if (sortedFurnitureTable[itemCount] == Singleton<SystemCtrl>.instance.GetPutItem(0) && itemCount > 0) stickStar = true;
                            }
                            else if (selectPoint == 1)
                            {
                                if (itemCount > 0 && sortedFurnitureWall[itemCount] <= 0) break;
                                if (furniture[sortedFurnitureWall[itemCount]].name == "-") break;
                                if (sortedFurnitureWall[itemCount] == Singleton<SystemCtrl>.instance.GetPutItem(1) && itemCount > 0) stickStar = true;
                            }
                            else if (selectPoint == 2)
                            {
                                if (itemCount > 0 && sortedFurnitureFloor[itemCount] <= 0) break;
                                if (furniture[sortedFurnitureFloor[itemCount]].name == "-") break;
                                if (sortedFurnitureFloor[itemCount] == Singleton<SystemCtrl>.instance.GetPutItem(2) && itemCount > 0) stickStar = true;
                            }
                            else if (selectPoint == 3)
                            {
                                if (itemCount > 0 && sortedFurnitureCounter[itemCount] <= 0) break;
                                if (furniture[sortedFurnitureCounter[itemCount]].name == "-") break;
                                if (sortedFurnitureCounter[itemCount] == Singleton<SystemCtrl>.instance.GetPutItem(3) && itemCount > 0) stickStar = true;
                            }
                            else if (selectPoint == 4)
                            {
                                if (itemCount > 0 && sortedFurnitureObje[itemCount] <= 0) break;
                                if (furniture[sortedFurnitureObje[itemCount]].name == "-") break;
                                if (sortedFurnitureObje[itemCount] == Singleton<SystemCtrl>.instance.GetPutItem(4) && itemCount > 0) stickStar = true;
                            }
                        }
                        GameObject item = (GameObject)Instantiate(PrefabItem);
                        UIDragScrollView drag = item.GetComponent<UIDragScrollView>();drag.scrollView = objScrollView.GetComponent<UIScrollView>();
                        UISprite uiSprite = item.GetComponent<UISprite>();
                        // Both variables point to the same component. Sprite, size and depth
                        // changes through either one affect the cell's base.
                        UISprite baseSpriteItem = item.GetComponent<UISprite>();
                    switch (type)
                    {
                        case 0:
                            baseSpriteItem.atlas = uiAtlasHomeAlbumIcons;
                            // Index 0 always uses "still_icon_000". Other stills show the disabled
                            // icon until `GetHaveStill` is positive, and after that a three-digit
                            // name. For example, index 7 gives "still_icon_007" and index 42 gives
                            // "still_icon_042".
                            if (itemCount <= 0) baseSpriteItem.spriteName = "still_icon_000";
                            else if (Singleton<SystemCtrl>.instance.GetHaveStill(itemCount) <= 0) baseSpriteItem.spriteName = "still_icon_disable";
                            else if (itemCount < 10) baseSpriteItem.spriteName = "still_icon_00" + itemCount;
                            else if (itemCount < 100) baseSpriteItem.spriteName = "still_icon_0" + itemCount;
                            else baseSpriteItem.spriteName = "still_icon_" + itemCount;
                            break;
                        case 4:
                            baseSpriteItem.spriteName = "makeover_button_base";
                            break;
                        case 3:
                            baseSpriteItem.atlas = PrefabHomeStandIcons.GetComponent<UIAtlas>();
                            // Stand cells are numbered from 1 and padded to two digits, so index 0
                            // uses "cc_01".
                            baseSpriteItem.spriteName = "cc_";
                            if (itemCount + 1 < 10) baseSpriteItem.spriteName += "0";
                            baseSpriteItem.spriteName += (itemCount + 1);
                            break;
                        case 2:
                            // Shop entries of 10000 or more encode furniture as 10000 plus its id.
                            // For example, 10023 is furniture 23. When `GetHaveFurniture` for that
                            // id is 1 or more, the cell gets the sold base.
                            if (sortedShopItem[itemCount] >= 10000 && Singleton<SystemCtrl>.instance.GetHaveFurniture(sortedShopItem[itemCount] % 10000) >= 1)
                            {
                                baseSpriteItem.spriteName = "shop_button_sold";
                            }else{
                                baseSpriteItem.spriteName = "shop_button_base";
                            }
                            break;
                        default:
                            baseSpriteItem.spriteName = "shop_button_base";
                            break;
                    }
                        baseSpriteItem.depth = 10001;
                        item.transform.parent = objScrollView.transform;
                        baseSpriteItem.width = baseSprite.width * 43 / 100;
                        baseSpriteItem.height = baseSprite.height * 35 / 100;
                    // Columns are 44% of the base width apart, starting at -22%. Rows are 73/200
                    // of the height apart, starting at 18%. For example, with a base of 1000 by
                    // 800, column 0 is at x = -220 and column 1 at x = 220, row 0 is at y = 144
                    // and row 1 at y = -148.
                    item.transform.localPosition = new Vector3(i*(baseSprite.width * 44 / 100) - baseSprite.width * 22 / 100, -j * (baseSprite.height * 73 / 200) + baseSprite.height * 18 / 100);
                        item.transform.localScale = new Vector3(1f, 1f);
                        BoxCollider collider = item.GetComponent<BoxCollider>();
                        collider.size = new Vector3(baseSpriteItem.width, baseSpriteItem.height);
                    switch (type)
                    {
                        case 1:
                            // Every cell name begins with "item" and ends with `itemCount`. So
                            // each cell carries its list index, and the cleanup at the top of the
                            // next call removes it.
                            item.name = "itemSupply_" + itemCount;
                            break;
                        case 4:
                            if (selectPoint == 0) item.name = "itemFurnitureTable_" + itemCount;
                            else if (selectPoint == 1) item.name = "itemFurnitureWall_" + itemCount;
                            else if (selectPoint == 2) item.name = "itemFurnitureFloor_" + itemCount;
                            else if (selectPoint == 3) item.name = "itemFurnitureCounter_" + itemCount;
                            else if (selectPoint == 4) item.name = "itemFurnitureObje_" + itemCount;
                            else item.name = "item" + itemCount;
                            break;
                        case 3:
                            item.name = "itemStand_" + itemCount;
                            break;
                        case 0:
                            item.name = "itemAlbum_" + itemCount;
                            break;
                        case 2:
                            item.name = "itemShop_" + itemCount;
                            break;
                        default:
                            item.name = "item" + itemCount;
                            break;
                    }

                        //選択用ボタンの設定
                        UIButton uibtn = item.GetComponent<UIButton>();

                        // The click list is replaced with a single NGUI `EventDelegate`. It calls
                        // this object's `PressItem` method by name, so that method name must stay
                        // in step with this string.
                        System.Collections.Generic.List<EventDelegate> conClickEvents = new System.Collections.Generic.List<EventDelegate>();
                        EventDelegate eventOnClick = new EventDelegate();
                        eventOnClick.target = this;
                        eventOnClick.methodName = "PressItem";
                        conClickEvents.Add(eventOnClick);
                        uibtn.onClick = conClickEvents;

                        TweenScale tweenScale = item.GetComponent<TweenScale>();
                        // During the tutorial the shop cell whose furniture name matches this
                        // literal is made to pulse to 104% every 0.4 seconds.
                        if (tutorial >= 1 && type == 2)
                    {
                        if(sortedShopItem[itemCount] >= 10000 && furniture[sortedShopItem[itemCount] - 10000].name == "鉢植え")
                        {
                            tweenScale.enabled = true;
                            tweenScale.to = new Vector3(1.04f, 1.04f);
                            tweenScale.duration = 0.4f;
                        }
                    }
                        // This adds the "currently placed" badge near the top of the cell. The
                        // star prefab is used, but its sprite name is replaced.
                        if (stickStar)
                        {
                            GameObject objStar = (GameObject)Instantiate(PrefabItemStar);
                            drag = objStar.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollView.GetComponent<UIScrollView>();
                            uiSprite = objStar.GetComponent<UISprite>();

                            uiSprite.spriteName = "makeover_now";
                            uiSprite.depth = 10003;
                            objStar.transform.parent = item.transform;
                            uiSprite.width = baseSpriteItem.width * 40 / 100;
                            uiSprite.height = baseSpriteItem.height * 16 / 100;
                            objStar.transform.localPosition = new Vector3(-baseSpriteItem.width * 1 / 100, baseSpriteItem.height * 36 / 100);
                            objStar.transform.localScale = new Vector3(1f, 1f);
                            objStar.name = "itemSetting" + itemCount;
                        }

                        GameObject obj = (GameObject)Instantiate(PrefabItemImage);
                        drag = obj.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollView.GetComponent<UIScrollView>();
                        uiSprite = obj.GetComponent<UISprite>();

                    switch (type)
                    {
                        case 2:
                            // Shop ids below 10000 are visit items from the visit-item atlas. All
                            // other ids are furniture from the furniture atlas, using the id
                            // modulo 10000.
                            if (sortedShopItem[itemCount] < 10000)
                            {
                                uiSprite.atlas = uiAtlasVisitItemIcons;
                                if (sortedShopItem[itemCount] < 10) uiSprite.spriteName = "visititem0" + sortedShopItem[itemCount];
                                else uiSprite.spriteName = "visititem" + sortedShopItem[itemCount];
                            }
                            else
                            {
                                uiSprite.atlas = uiAtlasFurnitureIcons;
                                if (sortedShopItem[itemCount] % 10000 < 10) uiSprite.spriteName = "Furniture_0" + sortedShopItem[itemCount] % 10000;
                                else uiSprite.spriteName = "Furniture_" + sortedShopItem[itemCount] % 10000;
                            }
                            break;
                        case 0:
                            // Album and stand cells carry their art on the base sprite, so the
                            // inner image is left blank.
                            uiSprite.spriteName = "";
                            break;
                        case 3:
                            uiSprite.spriteName = "";
                            break;
                        default:
                            if (type == 1) uiSprite.atlas = uiAtlasVisitItemIcons;
                            else uiSprite.atlas = uiAtlasFurnitureIcons;
                            if (type == 1)
                            {
                                if (sortedVisitItem[itemCount] < 10) uiSprite.spriteName = "visititem0" + sortedVisitItem[itemCount];
                                else uiSprite.spriteName = "visititem" + sortedVisitItem[itemCount];
                            }
                            else
                            {
                                // In furniture mode the icon comes from the sorted array for the
                                // selected slot, at the same index used for the checks above.
                                switch (selectPoint)
                                {
                                    case 0:
                                        if (sortedFurnitureTable[itemCount] < 10) uiSprite.spriteName = "Furniture_0" + sortedFurnitureTable[itemCount];
                                        else uiSprite.spriteName = "Furniture_" + sortedFurnitureTable[itemCount];
                                        break;
                                    case 1:
                                        if (sortedFurnitureWall[itemCount] < 10) uiSprite.spriteName = "Furniture_0" + sortedFurnitureWall[itemCount];
                                        else uiSprite.spriteName = "Furniture_" + sortedFurnitureWall[itemCount];
                                        break;
                                    case 2:
                                        if (sortedFurnitureFloor[itemCount] < 10) uiSprite.spriteName = "Furniture_0" + sortedFurnitureFloor[itemCount];
                                        else uiSprite.spriteName = "Furniture_" + sortedFurnitureFloor[itemCount];
                                        break;
                                    case 3:
                                        if (sortedFurnitureCounter[itemCount] < 10) uiSprite.spriteName = "Furniture_0" + sortedFurnitureCounter[itemCount];
                                        else uiSprite.spriteName = "Furniture_" + sortedFurnitureCounter[itemCount];
                                        break;
                                    case 4:
                                        if (sortedFurnitureObje[itemCount] < 10) uiSprite.spriteName = "Furniture_0" + sortedFurnitureObje[itemCount];
                                        else uiSprite.spriteName = "Furniture_" + sortedFurnitureObje[itemCount];
                                        break;
                                }
                            }
                            break;
                    }
                        uiSprite.depth = 10002;
                        obj.transform.parent = item.transform;
                        uiSprite.width = baseSpriteItem.width * 58 / 100;
                        uiSprite.height = baseSpriteItem.height * 72 / 100;
                    obj.transform.localPosition = new Vector3(0, baseSpriteItem.height * 12 / 100);
                        obj.transform.localScale = new Vector3(1f, 1f);
                        obj.name = "itemImage" + itemCount;

                        GameObject objLabel = (GameObject)Instantiate(PrefabItemLabel);
                        drag = objLabel.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollView.GetComponent<UIScrollView>();
                        UILabel uiLabel = objLabel.GetComponent<UILabel>();
                        // This stays 0 unless a furniture id is found below. Only ids of 1 or more
                        // draw power stars, so index 0 entries and visit items get none.
                        int starFurnitureID = 0;
                    switch (type)
                    {
                        case 4:
                            switch (selectPoint)
                            {
                                case 0:
                                    starFurnitureID = sortedFurnitureTable[itemCount];
                                    uiLabel.text = furniture[sortedFurnitureTable[itemCount]].name; break;
                                case 1:
                                    starFurnitureID = sortedFurnitureWall[itemCount];
                                    uiLabel.text = furniture[sortedFurnitureWall[itemCount]].name; break;
                                case 2:
                                    starFurnitureID = sortedFurnitureFloor[itemCount];
                                    uiLabel.text = furniture[sortedFurnitureFloor[itemCount]].name; break;
                                case 3:
                                    starFurnitureID = sortedFurnitureCounter[itemCount];
                                    uiLabel.text = furniture[sortedFurnitureCounter[itemCount]].name; break;
                                case 4:
                                    starFurnitureID = sortedFurnitureObje[itemCount];
                                    uiLabel.text = furniture[sortedFurnitureObje[itemCount]].name; break;
                            }
                            break;
                        case 3:
                            uiLabel.text = "";
                            break;
                        case 0:
                            uiLabel.text = "";
                            break;
                        case 2:
                            if (sortedShopItem[itemCount] < 10000)
                            {
                                uiLabel.text = visitItem[sortedShopItem[itemCount]].price + "pt";
                            }
                            else
                            {
                                uiLabel.text = furniture[sortedShopItem[itemCount] - 10000].price + "pt";
                            }
                            break;
                        case 1:
                            // The supply cell label shows how many of that visit item are still
                            // held.
                            uiLabel.text = "あと " + Singleton<SystemCtrl>.instance.GetHaveVisitItem(sortedVisitItem[itemCount]) + "個";
                            break;
                        default:
                            uiLabel.text = "";
                            break;
                    }
                    uiLabel.depth = 10003;
                        uiLabel.spacingX = -2;
                        objLabel.transform.parent = item.transform;
                        uiLabel.width = baseSpriteItem.width * 90 / 100;
                        uiLabel.height = baseSpriteItem.height * 14 / 100;
                    objLabel.transform.localPosition = new Vector3(0, -baseSpriteItem.height * 35 / 100);
                        objLabel.transform.localScale = new Vector3(1f, 1f);
                        objLabel.name = "itemPrice" + itemCount;

                        // Owned shop furniture hides its icon and price, so only the "sold" base
                        // shows. The name and category labels are added below regardless.
                        if (type == 2 && sortedShopItem[itemCount] >= 10000 && Singleton<SystemCtrl>.instance.GetHaveFurniture(sortedShopItem[itemCount] % 10000) >= 1)
                        {
                            obj.SetActive(false);
                            objLabel.SetActive(false);
                        }

                        switch (type)
                        {
                            case 0:
                                // "NEW!" is shown for stills that are owned (`GetHaveStill` at
                                // least 1) but not yet viewed (`GetViewStill` at most 0), except
                                // at index 0.
                                if (Singleton<SystemCtrl>.instance.GetHaveStill(itemCount) >= 1 && Singleton<SystemCtrl>.instance.GetViewStill(itemCount) <= 0 && itemCount > 0)
                                {
                                    GameObject objNew = (GameObject)Instantiate(PrefabItemLabel);
                                    drag = objNew.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollView.GetComponent<UIScrollView>();
                                    uiLabel = objNew.GetComponent<UILabel>();
                                    uiLabel.text = "NEW!";
                                    uiLabel.fontSize = 48;
                                    uiLabel.spacingX = 4;
                                    uiLabel.gradientTop = new Color(0f, 0.8f, 1f, 1f);
                                    uiLabel.gradientBottom = new Color(0f, 0.4f, 1f, 1f);
                                    uiLabel.color = new Color(1f, 1f, 1f, 1f);
                                    uiLabel.effectStyle = UILabel.Effect.Outline;
                                    uiLabel.effectColor = new Color(1f, 1f, 1f, 1f);
                                    uiLabel.depth = 10003;
                                    objNew.transform.parent = item.transform;
                                    uiLabel.width = baseSpriteItem.width * 22 / 100;
                                    uiLabel.height = baseSpriteItem.height * 16 / 100;
                                    objNew.transform.localPosition = new Vector3(-baseSpriteItem.width * 35 / 100, baseSpriteItem.height * 30 / 100);
                                    objNew.transform.localScale = new Vector3(1f, 1f);
                                    objNew.name = "itemNew" + itemCount;
                                }
                                break;
                            case 2:
                                GameObject objShopName = (GameObject)Instantiate(PrefabItemLabel);
                                drag = objShopName.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollView.GetComponent<UIScrollView>();
                                uiLabel = objShopName.GetComponent<UILabel>();
                                if (sortedShopItem[itemCount] < 10000)
                                {
                                    uiLabel.text = visitItem[sortedShopItem[itemCount]].name;
                                }
                                else
                                {
                                    uiLabel.text = furniture[sortedShopItem[itemCount] - 10000].name;
                                    starFurnitureID = sortedShopItem[itemCount] % 10000;
                                }
                            uiLabel.depth = 10003;
                                objShopName.transform.parent = item.transform;
                                uiLabel.width = baseSpriteItem.width * 90 / 100;
                                uiLabel.height = baseSpriteItem.height * 14 / 100;
                            objShopName.transform.localPosition = new Vector3(0, -baseSpriteItem.height * 8 / 100);
                                objShopName.transform.localScale = new Vector3(1f, 1f);
                                objShopName.name = "itemName" + itemCount;

                                GameObject objShopCategory = (GameObject)Instantiate(PrefabItemLabel);
                                drag = objShopCategory.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollView.GetComponent<UIScrollView>();
                                uiLabel = objShopCategory.GetComponent<UILabel>();
                                if (sortedShopItem[itemCount] < 10000)
                                {
                                    uiLabel.text = "【おもてなし】";
                                }
                                else
                                {
                                    // The furniture's `point` value 0 to 4 picks the slot category
                                    // text. Any other value leaves the label's text unchanged.
                                    switch (furniture[sortedShopItem[itemCount] - 10000].point)
                                    {
                                        case 0:
                                            uiLabel.text = "【テーブル】";
                                            break;
                                        case 1:
                                            uiLabel.text = "【壁に飾る物】";
                                            break;
                                        case 2:
                                            uiLabel.text = "【床に敷く物】";
                                            break;
                                        case 3:
                                            uiLabel.text = "【カウンター】";
                                            break;
                                        case 4:
                                            uiLabel.text = "【オブジェ】";
                                            break;
                                    }
                                }
                            uiLabel.depth = 10003;
                                uiLabel.spacingX = -10;
                                objShopCategory.transform.parent = item.transform;
                                uiLabel.width = baseSpriteItem.width * 90 / 100;
                                uiLabel.height = baseSpriteItem.height * 12 / 100;
                            objShopCategory.transform.localPosition = new Vector3(0, -baseSpriteItem.height * 20 / 100);
                                objShopCategory.transform.localScale = new Vector3(1f, 1f);
                                objShopCategory.name = "itemCategory" + itemCount;
                                break;
                            case 1:
                                GameObject objSupplyItemName = (GameObject)Instantiate(PrefabItemLabel);
                                drag = objSupplyItemName.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollView.GetComponent<UIScrollView>();
                                uiLabel = objSupplyItemName.GetComponent<UILabel>();
                                uiLabel.text = visitItem[sortedVisitItem[itemCount]].name;
                            uiLabel.depth = 10003;
                                objSupplyItemName.transform.parent = item.transform;
                                uiLabel.width = baseSpriteItem.width * 90 / 100;
                                uiLabel.height = baseSpriteItem.height * 12 / 100;
                            objSupplyItemName.transform.localPosition = new Vector3(0, -baseSpriteItem.height * 20 / 100);
                                objSupplyItemName.transform.localScale = new Vector3(1f, 1f);
                                objSupplyItemName.name = "itemName" + itemCount;
                                break;
                        }

                    // One star per point of the furniture's `power` is stacked upward on the right
                    // side of the cell.
                    if (starFurnitureID >= 1)
                        {
                            for (int k = 0; k < furniture[starFurnitureID].power; k++)
                            {
                                GameObject objStar = (GameObject)Instantiate(PrefabItemStar);
                                drag = objStar.GetComponent<UIDragScrollView>(); drag.scrollView = objScrollView.GetComponent<UIScrollView>();
                                uiSprite = objStar.GetComponent<UISprite>();
                                uiSprite.depth = 10004;
                                objStar.transform.parent = item.transform;
                                uiSprite.width = baseSpriteItem.width * 66 / 1000;
                                uiSprite.height = baseSpriteItem.height * 10 / 100;
                                // Stars sit at 21% of the width and rise by 11% of the height from
                                // 8%. For example, with a cell height of 280, star 0 is at y = 22
                                // and star 1 at y = 52 (22 + 30, each term truncated).
                                objStar.transform.localPosition = new Vector3(baseSpriteItem.width * 21 / 100, baseSpriteItem.height * 8 / 100 + baseSpriteItem.height * 11 / 100 * k);
                                objStar.transform.localScale = new Vector3(1f, 1f);
                                objStar.name = "itemStar" + itemCount + "_" + k;
                            }
                        }

                        // The counter advances only after a cell is fully built. Each sub-object
                        // name made above uses this same index.
                        itemCount++;
                    }
                }
            UIButton btn = objBase.GetComponent<UIButton>();
            // Supply and furniture modes hide the standard base, disable its button and show the
            // long base in its place. All other modes restore the standard base.
            switch (type)
            {
                case 1:
                case 4:
                    baseSprite.enabled = false;
                    btn.enabled = false;
                    objBaseLong.SetActive(true);
                    break;
                default:
                    baseSprite.enabled = true;
                    btn.enabled = true;
                    objBaseLong.SetActive(false);
                    break;

            }

            // When `skipScrollViewPos` is set, the list keeps its current scroll. Otherwise it is
            // put back to its starting position for the mode.
            if (!skipScrollViewPos)
            {
                if (type == 5)
                {
                    objScrollViewGift.transform.localPosition = new Vector3(objScrollViewGift.transform.localPosition.x, -51);
                    uiPanelGift.clipOffset = new Vector2(0, 0);
                } else
                {
                    if (type == 4 || type == 1)
                    {
                        // The scroll view and its left and right arrows sit further right in
                        // supply and furniture modes than in the other modes, and the clip offset
                        // is reset to match.
                        objScrollView.transform.localPosition = new Vector3(684+0, objScrollView.transform.localPosition.y);
                        objArrowL.transform.localPosition = new Vector3(190.25f, objArrowL.transform.localPosition.y);
                        objArrowR.transform.localPosition = new Vector3(1176, objArrowR.transform.localPosition.y);
                    }
                    else
                    {
                        objScrollView.transform.localPosition = new Vector3(-12, objScrollView.transform.localPosition.y);
                        objArrowL.transform.localPosition = new Vector3(-508.75f, objArrowL.transform.localPosition.y);
                        objArrowR.transform.localPosition = new Vector3(484, objArrowR.transform.localPosition.y);
                    }
                    uiPanel.clipOffset = new Vector2(0, 0);
                }
            }
            // The skip flag is cleared on every call, so setting it preserves the scroll position
            // for one rebuild only.
            skipScrollViewPos = false;
            //チュートリアル用
            if (tutorial >= 1 && type == 2)
            {
                // The tutorial forces a fixed scroll even when the skip flag was set. In NGUI a
                // scrolled panel moves by the opposite of its clip offset: -12 minus 7350.5 gives
                // -7362.5. That is the default shop position of -12 scrolled 7350.5 units along.
                objScrollView.transform.localPosition = new Vector3(-7362.5f, -51);
                uiPanel.clipOffset = new Vector2(7350.5f, 0);
            }
        }
    }
}
