/*
 * Drives the home screen's per-frame behaviour, from furniture ordering and visitor arrivals to
 * the typewriter dialogue and the timed UI refreshes. Update runs one countdown timer per concern
 * and reads and writes persistent state through the SystemCtrl singleton: visit, clean, cooldown
 * and CM-watch times, gifts, lure counts and stills. Visitor selection, fade-in and still checks
 * share the timeSpanVisitor, waitTimeVisitor and visitorAlpha fields. The gameHome coroutine
 * chains server calls in a fixed order and stops at the first failed result. The setBelt coroutine
 * must finish before the announcement ticker in Update starts to move.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class HomeCtrl : MonoBehaviour
{

    /// <summary>
    /// Coroutine that waits 0.4 seconds and then places the header pieces relative to the banner's
    /// current position. Setting beltInitialized last is what lets Update start the announcement
    /// fade and scroll, so the ticker never moves before the layout is done.
    /// </summary>
    IEnumerator setBelt()
    {
        yield return new WaitForSeconds(0.4f);

        // Each Find returns null if the object is not in the scene, and the following lines would
        // then throw, so all four objects must exist by the time the wait ends.
        GameObject objHeaderBanner = GameObject.Find("HeaderBanner");
        GameObject objHeaderTwitter = GameObject.Find("HeaderTwitter");
        GameObject objAnnounce = GameObject.Find("Announce");
        GameObject objBeltTop = GameObject.Find("BeltTop");

        // The twitter header sits 546 units left of the banner on the same row. The announcement
        // is placed 20 units below the banner and the belt 100 units below it, and each keeps its
        // own x.
        objHeaderTwitter.transform.localPosition = new Vector3(objHeaderBanner.transform.localPosition.x-546f, objHeaderBanner.transform.localPosition.y, 0f);
        objAnnounce.transform.localPosition = new Vector3(objAnnounce.transform.localPosition.x, objHeaderBanner.transform.localPosition.y -20f, 0f);
        objBeltTop.transform.localPosition = new Vector3(objBeltTop.transform.localPosition.x, objHeaderBanner.transform.localPosition.y -100f, 0f);


        beltInitialized = true;
    }
    /// <summary>
    /// Builds five index lists of furniture, one per point category 0 to 4 (table, wall, floor,
    /// counter, object), each sorted by ascending sortNo. With force set, unowned items are
    /// included as well.
    /// </summary>
    public void sortFurniture(bool force)
    {
        // Clearing the five lists first means slots past each category's count keep the value 0
        // after the rebuild.
        for(int i=0; i<sortedFurnitureTable.Length; i++)
        {
            sortedFurnitureTable[i] = 0;
        }
        for(int i=0; i<sortedFurnitureWall.Length; i++)
        {
            sortedFurnitureWall[i] = 0;
        }
        for(int i=0; i<sortedFurnitureFloor.Length; i++)
        {
            sortedFurnitureFloor[i] = 0;
        }
        for(int i=0; i<sortedFurnitureCounter.Length; i++)
        {
            sortedFurnitureCounter[i] = 0;
        }
        for(int i=0; i<sortedFurnitureObje.Length; i++)
        {
            sortedFurnitureObje[i] = 0;
        }
        // Holds the number of entries written so far per category. The count is both the next
        // write slot and the length that the sort later walks.
        int[] totalPoint = new int[5];
        for(int i=0; i<5; i++)
        {
            totalPoint[i] = 0;
        }

        for(int i=0; i<furniture.Length; i++)
        {
            // Index 0 is skipped, and each pass looks at furniture[i-1], the item whose ownership
            // is queried with the same i-1.
            if(i <= 0) { continue; }
            if(Singleton<SystemCtrl>.instance.GetHaveFurniture(i-1) <= 0 && !force) { continue; }

            // A point value outside 0 to 4 leaves the item out of every list.
            if(furniture[i-1].point >= 0 && furniture[i-1].point < 5)
            {
                switch(furniture[i-1].point)
                {
                    case 0:
                        // Example: if the first two owned table items are 3 and 8, the table list
                        // becomes [3, 8, 0, ...] and totalPoint[0] becomes 2.
                        sortedFurnitureTable[totalPoint[furniture[i-1].point]] = i-1;
                        break;
                    case 1:
                        sortedFurnitureWall[totalPoint[furniture[i-1].point]] = i-1;
                        break;
                    case 2:
                        sortedFurnitureFloor[totalPoint[furniture[i-1].point]] = i-1;
                        break;
                    case 3:
                        sortedFurnitureCounter[totalPoint[furniture[i-1].point]] = i-1;
                        break;
                    case 4:
                        sortedFurnitureObje[totalPoint[furniture[i-1].point]] = i-1;
                        break;
                }
                totalPoint[furniture[i-1].point]++;
            }
        }

        // Bubble sort on each category list by sortNo, with at most 1024 passes per list. A pass
        // that makes no swap ends that list early, and equal sortNo values keep their insertion
        // order.
        for(int i=0; i<5; i++)
        {
            for(int j=0; j<1024; j++)
            {
                bool changedFlag = false;
                // Only the first totalPoint[i] entries are compared. With a count of 0 or 1 the
                // inner loop does not run, so the pass sets no flag and the sort stops at once.
                for(int k=0; k<(totalPoint[i] - 1); k++)
                {
                    switch(i)
                    {
                        case 0:
                            if(furniture[sortedFurnitureTable[k]].sortNo > furniture[sortedFurnitureTable[k+1]].sortNo)
                            {
                                int tmp = sortedFurnitureTable[k];
                                sortedFurnitureTable[k] = sortedFurnitureTable[k+1];
                                sortedFurnitureTable[k+1] = tmp;
                                changedFlag = true;
                            }
                            break;
                        case 1:
                            if(furniture[sortedFurnitureWall[k]].sortNo > furniture[sortedFurnitureWall[k+1]].sortNo)
                            {
                                int tmp = sortedFurnitureWall[k];
                                sortedFurnitureWall[k] = sortedFurnitureWall[k+1];
                                sortedFurnitureWall[k+1] = tmp;
                                changedFlag = true;
                            }
                            break;
                        case 2:
                            if(furniture[sortedFurnitureFloor[k]].sortNo > furniture[sortedFurnitureFloor[k+1]].sortNo)
                            {
                                int tmp = sortedFurnitureFloor[k];
                                sortedFurnitureFloor[k] = sortedFurnitureFloor[k+1];
                                sortedFurnitureFloor[k+1] = tmp;
                                changedFlag = true;
                            }
                            break;
                        case 3:
                            if(furniture[sortedFurnitureCounter[k]].sortNo > furniture[sortedFurnitureCounter[k+1]].sortNo)
                            {
                                int tmp = sortedFurnitureCounter[k];
                                sortedFurnitureCounter[k] = sortedFurnitureCounter[k+1];
                                sortedFurnitureCounter[k+1] = tmp;
                                changedFlag = true;
                            }
                            break;
                        case 4:
                            if(furniture[sortedFurnitureObje[k]].sortNo > furniture[sortedFurnitureObje[k+1]].sortNo)
                            {
                                int tmp = sortedFurnitureObje[k];
                                sortedFurnitureObje[k] = sortedFurnitureObje[k+1];
                                sortedFurnitureObje[k+1] = tmp;
                                changedFlag = true;
                            }
                            break;
                    }
                }
                if(!changedFlag) { break; }
            }
        }
    }

    /// <summary>
    /// Returns 1 and clears the current visitor when the stored visit time is at least 25200
    /// seconds (7 hours) after the last clean time, otherwise 0. Clearing also sets the visit time
    /// to now and hides the visitor sprite by setting it to frame 0 at alpha 0.
    /// </summary>
    int checkVisitorClean()
    {
        TimeSpan span = Singleton<SystemCtrl>.instance.GetVisitTime() - Singleton<SystemCtrl>.instance.GetCleanTime();
        if (span.TotalSeconds >= 25200)
        {
            Singleton<SystemCtrl>.instance.SetVisiter(0);
            Singleton<SystemCtrl>.instance.SetVisitTime(DateTime.Now);
            spriteRendererVisitor.sprite = VisitorSprite[0];
            visitorAlpha = 0.0f;
            spriteRendererVisitor.color = new Color(1.0f, 1.0f, 1.0f, visitorAlpha);
            return 1;
        }
        
        return 0;
    }

    /// <summary>
    /// Returns the first still ID the current visitor (1 to 25) can unlock now, or 0. It scans up
    /// to 8 still slots in order. A slot of 0 or less ends the scan, IDs of 51 or more are passed
    /// over, and so are stills already owned. A still qualifies once the visitor's gift total
    /// reaches that slot's stillCondition. Example: with slot conditions 3 and 10, a total of 5,
    /// and the first still already owned, the scan returns 0 because slot 2 still needs 10.
    /// </summary>
    int checkVisitorCondition()
    {
        int visiter = Singleton<SystemCtrl>.instance.GetVisiter();
        if(visiter <= 0) { return 0; }
        if(visiter >= 26) { return 0; }

        for(int i=0; i<8; i++)
        {
            if(visitor[visiter].stillID[i] <= 0) { return 0; }

            if(visitor[visiter].stillID[i] >= 51) { continue; }
            if(Singleton<SystemCtrl>.instance.GetHaveStill(visitor[visiter].stillID[i]) >= 1) { continue; }
            if(Singleton<SystemCtrl>.instance.GetGiftRecordTotal(visiter) >= visitor[visiter].stillCondition[i])
            {
                return visitor[visiter].stillID[i];
            }
        }

        return 0;
    }
    /// <summary>
    /// True while a visit item with ID 1 to 50 is placed and its lure count is below that item's
    /// durationCount. Any other ID counts as no lure.
    /// </summary>
    bool checkLure()
    {
        if ((Singleton<SystemCtrl>.instance.GetPutVisitItem() >= 1) && (Singleton<SystemCtrl>.instance.GetPutVisitItem() < 51))
        {
            if(Singleton<SystemCtrl>.instance.GetLureCount() >= visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].durationCount)
            {
                return false;
            }

            return true;
        }

        return false;
    }
    /// <summary>
    /// Per-frame driver. Most work sits behind countdown timers: arrows every 0.1 s, customer
    /// arrival every 1 s, cat stamina every 5 s, CM and dust every 10 s, time zone and visitor
    /// still every 60 s. A timer fires once it drops below or to zero and is then reloaded.
    /// </summary>
    void Update()
    {
        if(waitPressItemStand > 0.0f) { waitPressItemStand -= Time.deltaTime; }

        // Manual paging only runs while both manual panels are active, and both references are
        // checked for null before use.
        if (
            objPanelManual != null &&
            objPanelManualOption != null &&
            objPanelManual.activeInHierarchy && objPanelManualOption.activeInHierarchy
        ) {
            float scrolled = objScrollViewManual.transform.localPosition.x;

            int nextPage = -1;
            // Each of the 7 pages is 842 units wide, centred at -i*842, with a window of ±421.
            // Example: a scroll x of -900 lies in [-1263, -421), which is page 1.
            for (int i = 0; i < 7; i++)
            {
                if (
                    scrolled >= ((-i * 842) - 421) &&
                    scrolled < ((-i * 842) + 421)
                )
                {
                    nextPage = i;
                    break;
                }
            }

            // Page visuals change only when the page actually changes, so the sprites and text are
            // not reset every frame while the user stays on one page.
            if (nextPage >= 0 && nextPage < 7 && nextPage != pageManual)
            {
                Debug.Log($"changePage:{nextPage},pageManual:{pageManual}");

                // All optional overlay images are hidden first, and the page's case below turns
                // back on only the ones it uses.
                objManual2L.SetActive(false);
                objManual3L.SetActive(false);
                objManual3R.SetActive(false);
                objManual4L.SetActive(false);

                for (int i = 0; i < 7; ++i)
                {
                    uiSpriteManualPage[i].spriteName = "page_disable";
                }
                uiSpriteManualPage[nextPage].spriteName = "page_enable";
                pageManual = nextPage;

                switch (pageManual)
                {
                    case 0:
                        uiLabelManualOptionMsg.text = "ARIAカンパニーへようこそ。\n" + "お部屋をきれいにかざってお客さんをもてなしましょう。\n" +
                                                      "（絵の部分を左にスワイプすると進めます）";
                        break;
                    case 1:
                        uiLabelManualOptionMsg.text = "アリア社長におねがいすれば\n" + "おつかいポイントと素敵なアイテムを交換してくれます。\n" +
                                                      "※社長のお腹が減っていたらごはんをあげましょう！\n" +
                                                      "ごきげんの社長なら、ちょっといいことがあるかも…？";
                        break;
                    case 2:
                        uiLabelManualOptionMsg.text = "おつかいで揃えた家具をたのしく配置してみましょう。\n" + "おもてなしにアイテムを設置すれば\n" +
                                                      "あの人たちに会えるかも…！";
                        objManual2L.SetActive(true);
                        break;
                    case 3:
                        uiLabelManualOptionMsg.text = "おつかいに必要なポイントはお客さんがくれます。\n" + "でも、お部屋をキレイにしておかないと\n" +
                                                      "お客さんが来てくれなくなるかも。";
                        objManual3L.SetActive(true);
                        objManual3R.SetActive(true);
                        break;
                    case 4:
                        uiLabelManualOptionMsg.text = "お得意様は思い出のかけらをくれるかも。\n" + "メニューのアルバムからチェックしよう。";
                        objManual4L.SetActive(true);
                        break;
                    case 5:
                        uiLabelManualOptionMsg.text = "TVをタップすると何かいいことが起きるかもしれません。";
                        break;
                    case 6:
                        uiLabelManualOptionMsg.text = "この説明はメニューのその他からいつでも見ることができます。";
                        break;
                    default:
                        uiLabelManualOptionMsg.text = String.Empty;
                        break;
                }
            }
        }
        // The cleaning animation runs while timeClean is positive. When it runs out, the room is
        // restored in the same frame.
        if(timeClean > 0.0f)
        {
            // 掃除アニメーション
            waitCheckCleanAi -= Time.deltaTime;
            if(waitCheckCleanAi < 0.0f)
            {
                // The Ai sprite counter gives the repeating frame order clean1, clean2, clean1,
                // clean0, one step every 0.25 s. Odd counts show clean1, count 2 mod 4 shows
                // clean2, and count 0 mod 4 shows clean0.
                animAi++;
                if(animAi%2==1) { uiSpriteCleanAi.spriteName = "01_ai_long_clean1"; }
                else if((animAi/2)%2==1) { uiSpriteCleanAi.spriteName = "01_ai_long_clean2"; }
                else { uiSpriteCleanAi.spriteName =  "01_ai_long_clean0"; }
                waitCheckCleanAi = 0.25f;
            }

            waitCheckCleanAkari -= Time.deltaTime;
            if(waitCheckCleanAkari < 0.0f)
            {
                animAkari++;
                if(animAkari%2==1) { uiSpriteCleanAkari.spriteName = "akari_2_clean1"; }
                else { uiSpriteCleanAkari.spriteName = "akari_2_clean0"; }
                // Every 6th Akari step (1.8 s at 0.3 s per step) mirrors her x position around 0,
                // so she moves from one side to the other.
                if(animAkari%6==0)
                {
                    GameObject obj = GameObject.Find("SpriteCleanAkari");
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x*-1f, obj.transform.localPosition.y);
                }
                waitCheckCleanAkari = 0.3f;
            }

            timeClean -= Time.deltaTime;
            // When cleaning ends, the furniture sprites get full opacity again, the cat canvas is
            // re-enabled, the dust is hidden and the standing character is allowed to slide back
            // in.
            if(timeClean <= 0.0f)
            {
                spriteRendererFurnitureObje.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                spriteRendererChair.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                spriteRendererFurnitureTable.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                objLive2DCanvasCat.SetActive(true);
                objDust1.SetActive(false);
                disableStand = false;
                uiSpriteCleanAi.alpha = 0.0f;
                uiSpriteCleanAkari.alpha = 0.0f;
            }
        }

        
        // Every 5 s, a cat with stamina 20 or more that has not eaten for 300 s drops to 19. The
        // lower value cannot trigger this check again until the stamina rises back to 20.
        waitCheckCatEnough -= Time.deltaTime;
        if(waitCheckCatEnough < 0.0f)
        {
            // ごはん食べさせないと疲れる
            if(Singleton<SystemCtrl>.instance.GetCatStamina() >= 20)
            {
                TimeSpan timeCatEat = DateTime.Now - Singleton<SystemCtrl>.instance.GetCatEatTime();
                if(timeCatEat.TotalSeconds >= 300)
                {
                    Singleton<SystemCtrl>.instance.SetCatStamina(19);
                }
            }
            waitCheckCatEnough = 5.0f;
        }

        waitCheckArrow -= Time.deltaTime;
        if(waitCheckArrow < 0.0f)
        {
            // 矢印checking
            if(objPanelGift.activeInHierarchy)
            {
                // ギフト表示のスクロールする矢印
                if(objBaseGift.activeInHierarchy)
                {
                    // With no gifts the vertical arrows are hidden, whatever the scroll state.
                    if(Singleton<SystemCtrl>.instance.GetGiftCount() <= 0)
                    {
                        objArrowU.SetActive(false);
                        objArrowD.SetActive(false);
                    }
                    else
                    {
                        Bounds scrollViewInfo = uiScrollViewGift.bounds;
                        // The content must be at least 50 units taller than the panel before any
                        // arrow is shown.
                        if(scrollViewInfo.size.y < (uiPanelGift.height + 50f))
                        {
                            objArrowU.SetActive(false);
                            objArrowD.SetActive(false);
                        }
                        else
                        {
                            // A clip offset of -50 or more means the list is near its top, so only
                            // the down arrow is shown. Below -(contentHeight - panelHeight) + 50
                            // it is near the bottom, and only the up arrow is shown. Example:
                            // content 800 and panel 500 give the bottom threshold -250.
                            if(uiPanelGift.clipOffset.y >= -50f)
                            {
                                objArrowU.SetActive(false);
                                objArrowD.SetActive(true);
                            }
                            else if(uiPanelGift.clipOffset.y < (-(uiScrollViewGift.bounds.size.y - (uiPanelGift.height)) + 50f))
                            {
                                objArrowU.SetActive(true);
                                objArrowD.SetActive(false);
                            }
                            else
                            {
                                objArrowU.SetActive(true);
                                objArrowD.SetActive(true);
                            }
                        }
                    }
                }
            }
            else
            {
                // 家具表示のスクロールする矢印
                if(objPanelScrollView.activeInHierarchy && objBase.activeInHierarchy)
                {
                    Bounds scrollViewInfo = uiScrollView.bounds;
                    // The furniture list scrolls horizontally and uses the same 50-unit margins,
                    // but on x and with a positive offset. An offset under 50 means the list is at
                    // its left end.
                    if(scrollViewInfo.size.x < (uiPanel.width + 50f))
                    {
                        objArrowL.SetActive(false);
                        objArrowR.SetActive(false);
                    }
                    else
                    {
                        if(uiPanel.clipOffset.x < 50f)
                        {
                            objArrowL.SetActive(false);
                            objArrowR.SetActive(true);
                        }
                        else if(uiPanel.clipOffset.x >= (uiScrollView.bounds.size.x-(uiPanel.width)-50f))
                        {
                            objArrowL.SetActive(true);
                            objArrowR.SetActive(false);
                        }
                        else
                        {
                            objArrowL.SetActive(true);
                            objArrowR.SetActive(true);
                        }
                    }
                }
            }
            waitCheckArrow = 0.1f;
        }

        waitCheckTimeZone -= Time.deltaTime;
        if(waitCheckTimeZone < 0.0f)
        {
            setTimeZone();
            waitCheckTimeZone = 60.0f;
        }

        // When the content download signals completion, the loading indicator is turned off and
        // the flag is cleared, so this runs once per completion.
        if(Singleton<Communicate>.instance.GetContentsFinish == true)
        {
            GameObject objLoading = GameObject.Find("LoadingCtrl");
            LoadingCtrl ctrl = objLoading.GetComponent<LoadingCtrl>();
            ctrl.SetNowLoading(false);

            Singleton<Communicate>.instance.GetContentsFinish = false;
        }

        // All visitor arrival, selection and fade logic is skipped while enableResponseVisitor is
        // set.
        if(!enableResponseVisitor)
        {
            // お客さんの条件付きチェック
            waitCheckVisitorCondition -= Time.deltaTime;
            if(waitCheckVisitorCondition <= 0.0f)
            {
                // When the current visitor can unlock a still, the visit and cooldown clocks
                // restart from now, with a random extra of 0 to 29 seconds. This keeps that
                // visitor in place while the still is pending.
                if(checkVisitorCondition() > 0)
                {
                    Singleton<SystemCtrl>.instance.SetVisitTime(DateTime.Now);
                    Singleton<SystemCtrl>.instance.SetCoolDownTime(Singleton<SystemCtrl>.instance.GetVisitTime().AddSeconds(waitTimeVisitor));
                    Singleton<SystemCtrl>.instance.SetCoolDownSec(UnityEngine.Random.Range(0, 30));
                }
                waitCheckVisitorCondition = 60.0f;
            }

            // お客さんの一定間隔での参加チェック
            waitCheckCustomer -= Time.deltaTime;
            if(waitCheckCustomer <= 0.0f)
            {
                // A lapsed clean clears the visitor, and no new visitor is chosen on that tick.
                int isClean = checkVisitorClean();
                if(isClean != 0)
                {
                }
                else
                {
                    // Each pass of this loop chooses one arrival, then moves the visit time
                    // forward to the end of the previous cooldown. If enough time has passed for
                    // several arrivals, the loop repeats, and each pass adds a gift. The loop ends
                    // when the interval has not elapsed, a still is pending, or the cooldown end
                    // lies in the future.
                    bool nextLoop = false;
                    do
                    {
                        nextLoop = false;

                        timeSpanVisitor = DateTime.Now - Singleton<SystemCtrl>.instance.GetVisitTime();
                        if (timeSpanVisitor.TotalSeconds >= waitTimeVisitor && checkVisitorCondition() <= 0)
                        {
                            // The cooldown end is the cooldown time plus its random extra seconds.
                            // A negative span means it has not been reached, so no visitor is
                            // chosen yet.
                            TimeSpan timeSpanSelector = DateTime.Now - Singleton<SystemCtrl>.instance.GetCoolDownTime().AddSeconds(Singleton<SystemCtrl>.instance.GetCoolDownSec());
                            if (timeSpanSelector.TotalSeconds < 0) { break; }

                            int selectVisiter = 0;
                            // The do-while(false) block runs once. Its break lets a successful
                            // lure skip the rank roll.
                            do
                            {
                                // With an active lure there is a specialValue percent chance of
                                // picking that item's specialTarget. Example: a specialValue of 30
                                // wins on rolls 0 to 29. A target of 0 falls through to the normal
                                // roll.
                                if (checkLure())
                                {
                                    int ret = UnityEngine.Random.Range(0, 100);
                                    if(visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].specialValue > ret)
                                    {
                                        selectVisiter = visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].specialTarget;
                                        if(selectVisiter != 0) { break; }
                                    }
                                }

                                // Rank odds from one roll of 0 to 99: A 17%, B 14%, C 19%, D 25%,
                                // E 25%. Each rank picks uniformly from the first indexRank[n]
                                // entries of its list, with A using indexRank[4] and E using
                                // indexRank[0].
                                int random = UnityEngine.Random.Range(0, 100);
                                if (random < 17)
                                {
                                    int index = UnityEngine.Random.Range(0, indexRank[4]);
                                    selectVisiter = listRankA[index];
                                }
                                else if (random < 31)
                                {
                                    int index = UnityEngine.Random.Range(0, indexRank[3]);
                                    selectVisiter = listRankB[index];
                                }
                                else if (random < 50)
                                {
                                    int index = UnityEngine.Random.Range(0, indexRank[2]);
                                    selectVisiter = listRankC[index];
                                }
                                else if (random < 75)
                                {
                                    int index = UnityEngine.Random.Range(0, indexRank[1]);
                                    selectVisiter = listRankD[index];
                                }
                                else
                                {
                                    int index = UnityEngine.Random.Range(0, indexRank[0]);
                                    selectVisiter = listRankE[index];
                                }
                            }
                            while(false);

                            // When no gifts have ever been recorded, the result is overridden with
                            // visitor 7, replacing any lure or rank choice.
                            if(Singleton<SystemCtrl>.instance.GetGiftRecordTotal() <= 0)
                            {
                                selectVisiter = 7;
                            }

                            Singleton<SystemCtrl>.instance.SetVisiter(selectVisiter);

                            // Only a nonzero visitor adds a gift and shows the telephone mark.
                            if(selectVisiter > 0)
                            {
                                Singleton<SystemCtrl>.instance.AddGift(selectVisiter);
                                objTelephoneMark.SetActive(true);
                            }

                            // The new visit time is the old cooldown end, not the current time.
                            // This is what lets the loop step through each arrival that was
                            // missed.
                            Singleton<SystemCtrl>.instance.SetVisitTime(
                                Singleton<SystemCtrl>.instance.GetCoolDownTime().AddSeconds(Singleton<SystemCtrl>.instance.GetCoolDownSec()));
                            spriteRendererVisitor.sprite = VisitorSprite[selectVisiter];
                            nextLoop = true;
                            visitorAlpha = 0.0f;
                            spriteRendererVisitor.color = new Color(1.0f, 1.0f, 1.0f, visitorAlpha);
                            // The next cooldown starts waitTimeVisitor seconds after the new visit
                            // time, with 0 to 9 random extra seconds, or none in fast mode.
                            Singleton<SystemCtrl>.instance.SetCoolDownTime(Singleton<SystemCtrl>.instance.GetVisitTime().AddSeconds(waitTimeVisitor));
                            if(!fastMode)
                            {
                                Singleton<SystemCtrl>.instance.SetCoolDownSec(UnityEngine.Random.Range(0, 10));
                            }
                            else
                            {
                                Singleton<SystemCtrl>.instance.SetCoolDownSec(0);
                            }
                            Singleton<SystemCtrl>.instance.SetPressVisitor(0);

                            // An expired lure resets the lure sprite. An active one has its use
                            // count increased, which counts toward durationCount.
                            if(!checkLure())
                            {
                                spriteRendererLure.sprite = PutVisitItemSprite[0];
                            }
                            else
                            {
                                Singleton<SystemCtrl>.instance.SetLureCount();
                            }

                            setVisitFactor();
                            if(!fastMode)
                            {
                                // Outside fast mode, the interval for the next arrival is read
                                // again from SystemCtrl.
                                waitTimeVisitor = Singleton<SystemCtrl>.instance.GetWaitTimeVisitor();
                            }
                        }
                    }
                    while (nextLoop == true);
                }

                waitCheckCustomer = 1.0f;
            }

            // お客さんの登場を描画
            if(checkVisitorCondition() >= 1 && tutorial <= 0)
            {
                visitorAlpha += 0.2f;
                if(visitorAlpha > 1.0f) { visitorAlpha = 1.0f; }
                spriteRendererVisitor.color = new Color(1.0f, 1.0f, 1.0f, visitorAlpha);
            }
            else if(timeSpanVisitor.TotalSeconds < (waitTimeVisitor-2) && visitorAlpha < 1.0f && Singleton<SystemCtrl>.instance.GetPressVisitor() <= 0 && tutorial <= 0)
            {
                visitorAlpha += 0.2f;
                if(visitorAlpha > 1.0f) { visitorAlpha = 1.0f; }
                spriteRendererVisitor.color = new Color(1.0f, 1.0f, 1.0f, visitorAlpha);
            }
            else if((timeSpanVisitor.TotalSeconds >= (waitTimeVisitor-2) && visitorAlpha > 0.0f && checkVisitorCondition() <= 0) || Singleton<SystemCtrl>.instance.GetPressVisitor() >= 1)
            {
                visitorAlpha -= 0.2f;
                if(visitorAlpha < 0.0f) { visitorAlpha = 0.0f; }
                spriteRendererVisitor.color = new Color(1.0f, 1.0f, 1.0f, visitorAlpha);
            }
        }
        

        // Every 10 s, while no CM is flagged or its TV object is inactive, this checks whether a
        // new CM is available.
        waitCMCheck -= Time.deltaTime;
        if(waitCMCheck <= 0.0f)
        {
            // CM再生チェック
            if(!flagCM || !objTvCm.activeInHierarchy)
            {
                flagCM = false;

                DateTime dt = DateTime.Now;
                TimeSpan timeSpan = dt - Singleton<SystemCtrl>.instance.GetWatchCMTime();
                int watchHour = Singleton<SystemCtrl>.instance.GetWatchCMTime().Hour;
                
                // A CM is available 6 hours after the last watch, or once the clock has crossed
                // the next of the 6, 12 or 18 o'clock boundaries. Example: watched at 10:00,
                // available from 12:00. Watched at 19:00, available once the hour is before 18
                // again, meaning the next day.
                if(timeSpan.TotalSeconds >= (60 * 60 * 6))
                {
                    flagCM = true;
                }
                else if(watchHour < 6 && dt.Hour >= 6)
                {
                    flagCM = true;
                }
                else if(watchHour >= 6 && watchHour < 12 && dt.Hour >= 12)
                {
                    flagCM = true;
                }
                else if(watchHour >= 12 && watchHour < 18 && dt.Hour >= 18)
                {
                    flagCM = true;
                }
                else if(watchHour >= 18 && dt.Hour < 18)
                {
                    flagCM = true;
                }

                if(flagCM)
                {
                    objTvCm.SetActive(true);
                }
                else
                {
                    objTvCm.SetActive(false);
                }
            }
            waitCMCheck = 10.0f;
        }

        // TELマーク
        if(objTelephoneMark.activeInHierarchy == true)
        {
            // The telephone mark pulses between scale 2.2 and 2.5, changing by 0.01 per frame and
            // reversing direction at each limit.
            float add = 0.01f;
            if(telephoneTweenDir > 0)
            {
                var currentScale = objTelephoneMark.transform.localScale;
                float newval = currentScale.x + add;
                objTelephoneMark.transform.localScale = new Vector2(newval, newval);
                if(newval >= 2.5f)
                {
                    telephoneTweenDir = -1;
                }
            }
            else
            {
                var currentScale = objTelephoneMark.transform.localScale;
                float newval = currentScale.x - add;
                objTelephoneMark.transform.localScale = new Vector2(newval, newval);
                if(newval < 2.2f)
                {
                    telephoneTweenDir = 1;
                }
            }
        }

        waitCleanCheck -= Time.deltaTime;
        if(waitCleanCheck <= 0.0f)
        {
            // 月末チェック
            TimeSpan timeSpan = DateTime.Now - Singleton<SystemCtrl>.instance.GetCleanTime();
            // Dust appears once 25200 seconds (7 hours) have passed since the last clean, which
            // uses the same limit as checkVisitorClean.
            if(timeSpan.TotalSeconds >= 25200)
            {
                objDust1.SetActive(true);
            }
            waitCleanCheck = 10.0f;
        }

        // セリフ表示
        timeTalk += Time.deltaTime;
        // Typewriter effect at 16 characters per second. Example: 0.5 s after the timer was reset,
        // 8 characters are shown. The count is capped at the message length, and reaching the cap
        // sets the end flag.
        int nowFrame = (int)(timeTalk * 16.0f);

        if(strTalkMsg != null)
        {
            if(nowFrame > strTalkMsg.Length)
            {
                nowFrame = strTalkMsg.Length;
                flugEndMsg = true;
            }
            // The empty-string case is handled on its own before Substring runs.
            if(strTalkMsg == String.Empty)
            {
                uiLabelTalkMsg.text = String.Empty;
            }
            else
            {
                uiLabelTalkMsg.text = strTalkMsg.Substring(0, nowFrame);
            }
        }

        // The left speech bubble follows the same 16-characters-per-second rule, using its own
        // timer and end flag.
        timeTalkLeft += Time.deltaTime;
        nowFrame = (int)(timeTalkLeft * 16.0f);

        if(strTalkMsgLeft != null)
        {
            if(nowFrame > strTalkMsgLeft.Length)
            {
                nowFrame = strTalkMsgLeft.Length;
                flugEndMsgLeft = true;
            }
            if(strTalkMsgLeft == String.Empty)
            {
                uiLabelTalkMsgLeft.text = String.Empty;
            }
            else
            {
                uiLabelTalkMsgLeft.text = strTalkMsgLeft.Substring(0, nowFrame);
            }
        }

        // The cat's speech bubble follows the same rule, using its own timer and end flag.
        timeTalkCat += Time.deltaTime;
        nowFrame = (int)(timeTalkCat * 16.0f);

        if(strTalkMsgCat != null)
        {
            if(nowFrame > strTalkMsgCat.Length)
            {
                nowFrame = strTalkMsgCat.Length;
                flugEndMsgCat = true;
            }
            if(strTalkMsgCat == String.Empty)
            {
                uiLabelTalkMsgCat.text = String.Empty;
            }
            else
            {
                uiLabelTalkMsgCat.text = strTalkMsgCat.Substring(0, nowFrame);
            }
        }

        // The standing character slides left 1.5 units per frame to posStandInit.x. Once there,
        // its talk bubble fades in by 0.5 per frame. While disabled, it slides right to 20 units
        // past the start and the bubble fades out.
        if(!disableStand)
        {
            if(objStand.transform.localPosition.x > posStandInit.x)
            {
                objStand.transform.localPosition = new Vector3(objStand.transform.localPosition.x - 1.5f, posStandInit.y, posStandInit.z);
            }
            else
            {
                if(uiSpriteTalk.alpha < 1.0f) { uiSpriteTalk.alpha += 0.5f; }
            }
        }
        else
        {
            if(objStand.transform.localPosition.x < (posStandInit.x+20f))
            {
                objStand.transform.localPosition = new Vector3(objStand.transform.localPosition.x + 1.5f, posStandInit.y, posStandInit.z);
            }
            if(uiSpriteTalk.alpha > 0.0f) { uiSpriteTalk.alpha -= 0.5f; }
        }

        // After setBelt has run, the announcement fades in by 0.01 per frame (100 frames) and then
        // scrolls left 2 units per frame.
        if(beltInitialized)
        {
            if(uiLabelAnnounce.alpha < 1.0f) { uiLabelAnnounce.alpha += 0.01f; }
            if(uiLabelAnnounce.alpha >= 1.0f)
            {
                uiLabelAnnounce.transform.localPosition = new Vector3(uiLabelAnnounce.transform.localPosition.x - 2f, uiLabelAnnounce.transform.localPosition.y);
                if(!GetMenuEnable())
                {
                    // The wrap-around point grows with the text length. Example: 10 characters
                    // wrap below -(12*64) - 1080 = -1848. At that point the text is hidden, moved
                    // back to initAnnounceX and reloaded. This does not happen while the menu is
                    // enabled.
                    if(uiLabelAnnounce.transform.localPosition.x < (-(uiLabelAnnounce.text.Length+2)*64-1080))
                    {
                        uiLabelAnnounce.alpha = 0.0f;
                        uiLabelAnnounce.transform.localPosition = new Vector3(initAnnounceX, uiLabelAnnounce.transform.localPosition.y);
                        SetAnnounce();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Startup sequence with the server: register when no GUID is stored, then log in, load the
    /// game home data, report the album count and fetch popup settings. Each of the first four
    /// steps stops the coroutine if its result is not 1.
    /// </summary>
    IEnumerator gameHome()
    {
        // The GUID returned from registration is stored before login, and login runs on every
        // start.
        if(Singleton<SystemCtrl>.instance.GetGuid() == String.Empty)
        {
            var coroutineResist = StartCoroutine(Singleton<Communicate>.instance.Resist());
            yield return coroutineResist;
            if(Singleton<Communicate>.instance.GetResult() != 1)
            {
                Debug.Log("Resist Error");
                yield break;
            }

            Singleton<SystemCtrl>.instance.SetGuid(Singleton<Communicate>.instance.GetGuid());
        }

        var coroutineLogin = StartCoroutine(Singleton<Communicate>.instance.Login());
        yield return coroutineLogin;
        if(Singleton<Communicate>.instance.GetResult() != 1)
        {
            Debug.Log("Login Error");
            yield break;
        }

        var coroutineGamehome = StartCoroutine(Singleton<Communicate>.instance.Gamehome());
        yield return coroutineGamehome;
        if(Singleton<Communicate>.instance.GetResult() != 1)
        {
            Debug.Log("Gamehome Error");
            yield break;
        }

        int albumCnt = 0;
        // The album count is the number of owned stills among IDs 0 to 50.
        for(int i=0; i<51; i++)
        {
            if(Singleton<SystemCtrl>.instance.GetHaveStill(i) >= 1)
            {
                albumCnt ++;
            }
        }
        var coroutineSetHaveAlbum = StartCoroutine(Singleton<Communicate>.instance.SetHaveAlbum(albumCnt));
        yield return coroutineSetHaveAlbum;
        if(Singleton<Communicate>.instance.GetResult() != 1)
        {
            Debug.Log("SetHaveAlbum Error");
            yield break;
        }

        var coroutineGetPopupOnOff = StartCoroutine(Singleton<Communicate>.instance.GetPopupOnOff());
        yield return coroutineGetPopupOnOff;

        var popupInterval = 5;
        var force = 0;
        // Popups are considered only outside the tutorial, while no other dialog is drawing, and
        // on every 5th startup by count. Example: startup counts 5, 10, 15, and also 0.
        if(doTutorial <= 0 && !GetDialogDrawing()) {
            if((Singleton<SystemCtrl>.instance.GetStartupCount() % popupInterval == 0) || (force > 0))
            {
                // 5回起動するごとにポップアップ表示
                if(Singleton<Communicate>.instance.GetOpenReview() >= 1 && Singleton<Communicate>.instance.GetOpenResist() >= 1 ||
                    (force > 0))
                {
                    // When both the review and registration popups are open and neither has been
                    // done, a coin flip picks review. Otherwise registration is shown, but only if
                    // furniture 7 is not owned, so that branch can end with no popup.
                    if((Singleton<SystemCtrl>.instance.GetGoneReview() <= 0 && Singleton<SystemCtrl>.instance.GetGoneResist() <= 0 || force > 0))
                    {
                        if(UnityEngine.Random.Range(0, 2) < 1 || force == 1)
                        {
                            objMsgFooterReview.SetActive(true);
                            objMsgRequestReview.SetActive(true);
                            firstRequest = 1;
                            objPresentIcon.GetComponent<UISprite>().spriteName = "pt20000";
                        }
                        else if(Singleton<SystemCtrl>.instance.GetHaveFurniture(7) <= 0)
                        {
                            objMsgFooterResist.SetActive(true);
                            objMsgRequestResist.SetActive(true);
                            firstRequest = 2;
                            objPresentIcon.GetComponent<UISprite>().spriteName = "Furniture_07";
                        }
                    }
                }
                else if(Singleton<Communicate>.instance.GetOpenReview() >= 1 && Singleton<SystemCtrl>.instance.GetGoneReview() <= 0)
                {
                    objMsgFooterReview.SetActive(true);
                    objMsgRequestReview.SetActive(true);
                    firstRequest = 1;
                    objPresentIcon.GetComponent<UISprite>().spriteName = "pt20000";
                }
                else if(Singleton<Communicate>.instance.GetOpenResist() >= 1 && Singleton<SystemCtrl>.instance.GetGoneResist() <= 0 && Singleton<SystemCtrl>.instance.GetHaveFurniture(7) <= 0)
                {
                    objMsgFooterResist.SetActive(true);
                    objMsgRequestResist.SetActive(true);
                    firstRequest = 2;
                    objPresentIcon.GetComponent<UISprite>().spriteName = "Furniture_07";
                }
                

                // Any chosen request reuses the TV dialog panel. Its header, CM and TV images and
                // footer are hidden, so only the request message shows over a dark backdrop.
                if (firstRequest > 0)
                {
                    objMsgHead_DialogTV.SetActive(false);
                    objImageCM.SetActive(false);
                    objImageTV.SetActive(false);
                    objMsgFooter.SetActive(false);
                    objBlackBeforeCat.SetActive(true);
                    objPanelDialogTV.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Shows the placed visit item's sprite while its lure is active, and sprite 0 otherwise,
    /// including when no item is placed. The ID indexes PutVisitItemSprite directly.
    /// </summary>
    void setLure()
    {
        if(Singleton<SystemCtrl>.instance.GetPutVisitItem() <= 0)
        {
            spriteRendererLure.sprite = PutVisitItemSprite[0];
            return;
        }

        if(!checkLure())
        {
            spriteRendererLure.sprite = PutVisitItemSprite[0];
        }
        else
        {
            var imgItemId = Singleton<SystemCtrl>.instance.GetPutVisitItem();

            if(imgItemId <= 0)
                spriteRendererLure.sprite = PutVisitItemSprite[0];
            else
                spriteRendererLure.sprite = PutVisitItemSprite[imgItemId];
        }
    }

    /// <summary>
    /// Menu type 1 turns the menu button into a BACK button. Any other value restores MENU with the
    /// default sprite. All four button states get the same sprite, so it does not change on hover
    /// or press.
    /// </summary>
    void setMenuImage(int menuType)
    {
        String spriteName = "common_button_to3f";

        switch(menuType)
        {
            case 1:
                spriteName = "common_button_back";
                uiLabelMenu.text = "BACK";
                break;
            case 0:
            default:
                uiLabelMenu.text = "MENU";
                break;
        }

        uiSpriteButtonMenu.spriteName = spriteName;
        uiButtonMenu.normalSprite = spriteName;
        uiButtonMenu.hoverSprite = spriteName;
        uiButtonMenu.pressedSprite = spriteName;
        uiButtonMenu.disabledSprite = spriteName;

        return;
    }

    /// <summary>
    /// Clears loadingLive2DModel, the flag that GetLoadingLive2DModel reports.
    /// </summary>
    public void SetLoadLive2DModelFinish()
    {
        loadingLive2DModel = false;
    }
    public bool GetLoadingLive2DModel()
    {
        return loadingLive2DModel;
    }
}
