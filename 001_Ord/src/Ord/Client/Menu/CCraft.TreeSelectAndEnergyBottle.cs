/*
 * Builds one page of the craft tree on screen, decides which units and connecting lines on it are
 * open, and runs the energy bottle purchase dialogs. InitUnitTreeSelect reads the page's marker
 * nodes and unit nodes from m_cCraftTree, places them on a grid, builds one line object per grid
 * edge in m_dicTreeLine and unit icons in m_dicTreeUnit, then calls CraftTreeUnitOpen, which reads
 * both dictionaries to light units and lines. CraftTreeWarp rebuilds another page and checks the
 * scroll size a frame later. The purchase side is a chain of callbacks: product list, buy or
 * confirm window, purchase, result window, then a server refresh of the bottle counts. While a
 * dialog is up, its window is moved forward and given a higher sorting order, and each closer puts
 * both back.
 */
namespace Ord.Client.Menu {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Ord.Client.Common;
    using Ord.Client.PlayerData;
    using Ord.Client.Render.UI.MenuParts;
    using Ord.Client.Render.UI.ShareParts;
    using Ord.Client.Render.UI.SystemPanel;
    using Ord.Client.Sound;
    using Ord.Common;
    using Ord.Common.CraftTree;
    using Ord.Common.Enum;
    using UnityEngine;

    public partial class CCraft : MonoBehaviour {
        /// <summary>
        /// Rebuilds the tree for pageNo from scratch, setting m_CraftTreePage, m_bCraftOK, m_tIan
        /// and filling m_listObjTree, m_dicTreeUnit and m_dicTreeLine. m_dicTreeUnit and
        /// m_dicTreeLine are filled with Add, which throws on a key already present, so they must
        /// not still hold this page's keys when this runs.
        /// </summary>
        private void InitUnitTreeSelect(int pageNo) {
            // Only page 0 reports tutorial progress.
            if (pageNo == 0) {
                CCLConnect.Instance.ConnectTutorialProgressUpdate(0x3d);
            }
            Vector3 pos = Vector3.zero;
            this.m_CraftTreePage = pageNo;
            this.m_tIan = null;
            MCraftTreeMasterData craftTreeMasterData;
            // Master entries are keyed by page number plus two, so page 0 reads entry 2;
            // TreeAtFirstCheck below uses the same offset.
            MCraftTreeMaster.Instance.TryGetMasterData(pageNo + 2, out craftTreeMasterData);
            // Crafting is open if any one of three tests passes: enough units created, the
            // tutorial is off and the access point is not LOCAL, or the score count for IAN_NO
            // reaches the victory threshold. For example, with Unlock_unit_num 5 and 3 created
            // units, the page still opens if the score count reaches Unlock_victory_count_num.
            if ((craftTreeMasterData.Unlock_unit_num <= this.m_cCollectionData.GetCreatedUnitList().Length) || (!CDebugParam.Instance.Tutorial.TutorialOn && (CDebugParam.Instance.AccessPoint != eACCESSPOINT.LOCAL)) || (craftTreeMasterData.Unlock_victory_count_num <= CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, IAN_NO))) {
                this.m_bCraftOK = true;
            }
            else {
                this.m_bCraftOK = false;
            }
            this.CleanUpTree();
            List<CCraftTreeOBJNode> lsObjNode = new List<CCraftTreeOBJNode>();
            List<CCraftTreeUnitNode> lsUnitNode = new List<CCraftTreeUnitNode>();
            // Holds grid cells for markers and units together. Markers are stored under their
            // negated ID so they don't collide with unit IDs, and an adjacency entry of -5
            // therefore finds marker 5.
            Dictionary<int, Vector2> dicNodePos = new Dictionary<int, Vector2>();
            foreach (CCraftTreeOBJNode node in this.m_cCraftTree.m_listObjNode) {
                if (node.m_PageNo == pageNo) {
                    dicNodePos.Add(-node.m_ID, new Vector2((float)node.m_X, (float)node.m_Y));
                    // Grid cell to local position: x grows right from X_START, and y grows
                    // downward from Y_START because the row is negated. The cell at x=2, y=1 lands
                    // at (2*X_INTERBAL + X_START, Y_START - Y_INTERBAL).
                    pos.x = (node.m_X * X_INTERBAL) + X_START;
                    pos.y = -node.m_Y * Y_INTERBAL;
                    pos.y = pos.y + Y_START;
                    GameObject oMarker = UnityEngine.Object.Instantiate(this.m_oCraftObjPrefabs);
                    Transform tMarker = oMarker.transform;
                    tMarker.parent = this.m_tTreeParent;
                    tMarker.localPosition = pos;
                    tMarker.localScale = Vector3.one;
                    CCraftWarp cWarp = oMarker.GetComponent<CCraftWarp>();
                    // An ENABLE marker gets -1, which gives it no warp target. Every other type
                    // warps to the page equal to its own ID.
                    if (node.m_Type != eCRAFTTREETYPE.ENABLE) {
                        cWarp.SetWarpPage(node.m_ID);
                    }
                    else {
                        cWarp.SetWarpPage(-1);
                    }
                    // Attaches the first tree object prefab whose name matches the node's sprite
                    // name. If none matches, the marker is left with no visual child.
                    int index = 0;
                    while (index < this.m_cCraftTreeObj.m_TreeObject.Length) {
                        if (node.m_SpriteName == this.m_cCraftTreeObj.m_TreeObject[index].name) {
                            GameObject oTreeObject = UnityEngine.Object.Instantiate(this.m_cCraftTreeObj.m_TreeObject[index]);
                            if (null != oTreeObject.transform.FindChild("Label")) {
                                oTreeObject.transform.FindChild("Label").GetComponent<UILabel>().text = this.GetTreeTitleText(node.m_ID);
                            }
                            oTreeObject.transform.parent = tMarker;
                            oTreeObject.transform.localPosition = Vector3.zero;
                            oTreeObject.transform.localScale = Vector3.one;
                            break;
                        }
                        index++;
                    }
                    // m_listObjTree collects markers and units. Line objects are tracked in
                    // m_dicTreeLine instead.
                    this.m_listObjTree.Add(oMarker);
                    lsObjNode.Add(node);
                }
            }
            List<CCraftTreeUnitNode> lsPageUnitNode = new List<CCraftTreeUnitNode>();
            foreach (CCraftTreeUnitNode unitNode in this.m_cCraftTree.m_dicUnitNode.Values) {
                if (unitNode.m_PageNo == pageNo) {
                    lsPageUnitNode.Add(unitNode);
                }
            }
            // Reverses the order in which the page's units were enumerated, and so the order they
            // are instantiated and added under m_tTreeParent.
            lsPageUnitNode.Reverse();
            foreach (CCraftTreeUnitNode unitNode in lsPageUnitNode) {
                dicNodePos.Add(unitNode.m_ID, new Vector2((float)unitNode.m_X, (float)unitNode.m_Y));
                pos.x = (unitNode.m_X * X_INTERBAL) + X_START;
                pos.y = -unitNode.m_Y * Y_INTERBAL;
                pos.y = pos.y + Y_START;
                GameObject go = UnityEngine.Object.Instantiate(this.m_oCraftUnitPrefabs);
                Transform tUnit = go.transform;
                tUnit.parent = this.m_tTreeParent;
                tUnit.localPosition = pos;
                tUnit.localScale = Vector3.one;
                CCraftUnit cUnit = go.GetComponent<CCraftUnit>();
                cUnit.UnitSet(unitNode.m_ID, 0, false);
                // Only a variant list of exactly one entry hides the special art icon; an empty
                // list or several entries show it.
                if (this.m_cUnitStoneMain.BaseArttoSPArt(unitNode.m_ID).Count == 1) {
                    cUnit.SetSpecialArtIcon(false);
                }
                else {
                    cUnit.SetSpecialArtIcon(true);
                }
                // Keyed by unit ID. CraftTreeUnitOpen and the line logic index this dictionary
                // directly for units on the current page.
                this.m_dicTreeUnit.Add(unitNode.m_ID, cUnit);
                this.m_listObjTree.Add(go);
                lsUnitNode.Add(unitNode);
                // If both IAN_NO and IAN_NO2 are on the page, the one placed later is kept in
                // m_tIan.
                if (unitNode.m_ID == IAN_NO || unitNode.m_ID == IAN_NO2) {
                    this.m_tIan = tUnit;
                    CTutorial.Instance.CheckIconCraftTree(tUnit);
                }
            }
            // A 90 degree turn about z makes a line sprite vertical. Its width still sets its
            // length.
            Vector3 euler = new Vector3(0f, 0f, 90f);
            // The line key is iCellIndex + iEdgeSlot. iEdgeSlot shifts the cell index into a separate slot for
            // each vertical or horizontal edge, so a line between the same two cells gets the same
            // key from either end and is created only once. With X_MAX = 5, iRowStep = 4 and iRowBack = 9.
            int iRowStep = X_MAX - 1;
            int iRowBack = (2 * X_MAX) - 1;
            int key = 0;
            int iCellIndex = -1;
            int iEdgeSlot = -1;
            int iLineLength = 0;
            // bWarpPlus and bSide are stored on marker lines. CraftTreeUnitOpen uses them to find
            // which end of the line touches the marker.
            bool bWarpPlus = false;
            bool bSide = false;
            // First pass: lines from markers to their neighbours on this page. Neighbours on other
            // pages are not in dicNodePos and are skipped.
            foreach (CCraftTreeOBJNode objNode in lsObjNode) {
                foreach (int adjacentUnitID in objNode.m_AdjacentUnitID) {
                    if (dicNodePos.ContainsKey(adjacentUnitID)) {
                        CCraftTreeLineInfo info;
                        // iCellIndex is the cell index of the marker in a row-major grid that is X_MAX
                        // wide. For example, with X_MAX = 5, the cell at x=2, y=1 gives 7.
                        iCellIndex = objNode.m_X + (objNode.m_Y * X_MAX);
                        if (objNode.m_X == dicNodePos[adjacentUnitID].x) {
                            bSide = false;
                            key = -1;
                            if (objNode.m_Y < dicNodePos[adjacentUnitID].y) {
                                bWarpPlus = false;
                                // Works out to x + 9y + 4 for a downward edge from (x, y), because
                                // the integer division gives back m_Y while m_X < X_MAX. For
                                // example, a marker at (2,1) going down to (2,2) gives 7 + (1*4 +
                                // 4) = 15.
                                iEdgeSlot = (((objNode.m_X + (objNode.m_Y * X_MAX)) / X_MAX) * iRowStep) + iRowStep;
                                iLineLength = ((int)(dicNodePos[adjacentUnitID].y - objNode.m_Y)) * Y_INTERBAL;
                            }
                            else {
                                bWarpPlus = true;
                                // An upward line is keyed from the upper endpoint's slot.
                                // Subtracting iRowBack moves back one row, so it matches the key the
                                // lower-row node would produce for the same edge.
                                iEdgeSlot = (((objNode.m_X + (objNode.m_Y * X_MAX)) / X_MAX) * iRowStep) + iRowStep - iRowBack;
                                iLineLength = ((int)(objNode.m_Y - dicNodePos[adjacentUnitID].y)) * Y_INTERBAL;
                            }
                        }
                        if (objNode.m_Y == dicNodePos[adjacentUnitID].y) {
                            bSide = true;
                            if (objNode.m_X < dicNodePos[adjacentUnitID].x) {
                                bWarpPlus = true;
                                // Horizontal keys come to x + 9y, so each row band 9y holds
                                // horizontal keys 9y to 9y+3 and vertical keys 9y+4 to 9y+8. For
                                // example, a marker at (2,1) going right to (3,1) gives 7 + 4 =
                                // 11.
                                iEdgeSlot = iRowStep * objNode.m_Y;
                                iLineLength = ((int)(dicNodePos[adjacentUnitID].x - objNode.m_X)) * X_INTERBAL;
                            }
                            else {
                                bWarpPlus = false;
                                // Leftward keys are taken from the left cell. A marker at (3,1)
                                // going left to (2,1) gives 8 + 3 = 11, the same as the rightward
                                // case.
                                iEdgeSlot = (iRowStep * objNode.m_Y) - 1;
                                iLineLength = ((int)(objNode.m_X - dicNodePos[adjacentUnitID].x)) * X_INTERBAL;
                            }
                        }
                        // If the marker and the neighbour share neither x nor y, iEdgeSlot, iLineLength and
                        // bSide still hold values from an earlier pass. The key is then built from
                        // stale data.
                        key = iCellIndex + iEdgeSlot;
                        // The first line built for a key is kept. A later pass that reaches the
                        // same edge adds nothing.
                        if (!this.m_dicTreeLine.ContainsKey(key)) {
                            info = new CCraftTreeLineInfo();
                            // Places the line at the midpoint of the two cells. Its width is the
                            // cell gap times the interval, so it spans centre to centre.
                            pos.x = ((objNode.m_X + dicNodePos[adjacentUnitID].x) * 0.5f * X_INTERBAL) + X_START;
                            pos.y = ((objNode.m_Y + dicNodePos[adjacentUnitID].y) * 0.5f * -Y_INTERBAL) + Y_START;
                            GameObject oLine = UnityEngine.Object.Instantiate(this.m_oCraftLinePrefabs);
                            Transform tLine = oLine.transform;
                            tLine.parent = this.m_tTreeParent;
                            tLine.localPosition = pos;
                            if (!bSide) {
                                tLine.eulerAngles = euler;
                            }
                            tLine.localScale = Vector3.one;
                            oLine.GetComponent<UISprite>().width = iLineLength;
                            info.SetObj(oLine);
                            // ConnectNo1 records the marker type as a code: -999 for ENABLE, -1
                            // for WARP and -2 for CT_LINK_OBJ. CraftTreeUnitOpen switches on these
                            // codes.
                            switch (objNode.m_Type) {
                                case eCRAFTTREETYPE.ENABLE:
                                    info.SetConnectNo(-999, adjacentUnitID);
                                    break;

                                case eCRAFTTREETYPE.WARP:
                                    info.SetConnectNo(-1, adjacentUnitID);
                                    break;

                                case eCRAFTTREETYPE.CT_LINK_OBJ:
                                    info.SetConnectNo(-2, adjacentUnitID);
                                    break;
                            }
                            info.m_bWarpPlus = bWarpPlus;
                            info.m_bSide = bSide;
                            this.m_dicTreeLine.Add(key, info);
                        }
                    }
                }
            }
            // Second pass: unit to unit lines. Only down and right neighbours build a key here, so
            // each edge between two units is taken from its upper or left end.
            foreach (CCraftTreeUnitNode unitNode in lsUnitNode) {
                foreach (int adjacentUnitID in unitNode.m_AdjacentUnitID) {
                    if (dicNodePos.ContainsKey(adjacentUnitID)) {
                        if (unitNode.m_X == dicNodePos[adjacentUnitID].x) {
                            if (unitNode.m_Y < dicNodePos[adjacentUnitID].y) {
                                iCellIndex = unitNode.m_X + (unitNode.m_Y * X_MAX);
                                iEdgeSlot = (((unitNode.m_X + (unitNode.m_Y * X_MAX)) / X_MAX) * iRowStep) + iRowStep;
                                key = iCellIndex + iEdgeSlot;
                                iLineLength = ((int)(dicNodePos[adjacentUnitID].y - unitNode.m_Y)) * Y_INTERBAL;
                                bSide = false;
                            }
                        }
                        if (unitNode.m_Y == dicNodePos[adjacentUnitID].y && unitNode.m_X < dicNodePos[adjacentUnitID].x) {
                            iCellIndex = unitNode.m_X + (unitNode.m_Y * X_MAX);
                            iEdgeSlot = iRowStep * unitNode.m_Y;
                            iLineLength = ((int)(dicNodePos[adjacentUnitID].x - unitNode.m_X)) * X_INTERBAL;
                            key = iCellIndex + iEdgeSlot;
                            bSide = true;
                        }
                        if (!this.m_dicTreeLine.ContainsKey(key)) {
                            CCraftTreeLineInfo info = new CCraftTreeLineInfo();
                            pos.x = ((unitNode.m_X + dicNodePos[adjacentUnitID].x) * 0.5f * X_INTERBAL) + X_START;
                            pos.y = ((unitNode.m_Y + dicNodePos[adjacentUnitID].y) * 0.5f * -Y_INTERBAL) + Y_START;
                            GameObject oLine = UnityEngine.Object.Instantiate(this.m_oCraftLinePrefabs);
                            Transform tLine = oLine.transform;
                            tLine.parent = this.m_tTreeParent;
                            tLine.localPosition = pos;
                            tLine.localScale = Vector3.one;
                            if (!bSide) {
                                tLine.eulerAngles = euler;
                            }
                            oLine.GetComponent<UISprite>().width = iLineLength;
                            info.SetObj(oLine);
                            // Both connect numbers are unit IDs here, which sends these lines to
                            // the default case in CraftTreeUnitOpen.
                            info.SetConnectNo(unitNode.m_ID, adjacentUnitID);
                            info.m_bSide = bSide;
                            this.m_dicTreeLine.Add(key, info);
                        }
                    }
                }
            }
            // Sets unit and line states without animation. TreeAtFirstCheck runs only when some
            // unit is craftable.
            if (this.CraftTreeUnitOpen(false)) {
                this.TreeAtFirstCheck(pageNo + 2);
            }
            this.m_oCraft_Header.SetActive(true);
            this.m_oTreeObj.SetActive(true);
            this.m_oChangeTree.SetActive(false);
            // Recalculates the scroll bars for the new content and moves to the top.
            this.m_TreeScrollView.UpdateScrollbars();
            this.m_TreeScrollBar.value = 0f;
            this.m_TreeScrollBar.ForceUpdate();
            // CraftTreeWarp accepts a page change only in the TREE state.
            this.m_eCraftState = CCraft.eCRAFTSTATE.TREE;
            this.m_eCraftStateBase = CCraft.eCRAFTSTATE.TREE;
        }

        /// <summary>
        /// Called after layout. It resets the scroll position only when the page changed since the
        /// last call, then turns scrolling off when the bar covers 90% or more. For example, a
        /// barSize of 0.95 means the tree nearly fits, so the bar and view are disabled.
        /// </summary>
        public void CheckCraftTreeHeight() {
            if (this.m_iBeforeCraftTreePage != this.m_CraftTreePage) {
                this.m_TreeScrollView.ResetPosition();
            }
            if ((double)this.m_TreeScrollBar.barSize >= 0.9) {
                this.m_TreeScrollBar.enabled = false;
                this.m_TreeScrollView.enabled = false;
            }
            else {
                this.m_TreeScrollBar.enabled = true;
                this.m_TreeScrollView.enabled = true;
            }
            this.m_iBeforeCraftTreePage = this.m_CraftTreePage;
        }

        /// <summary>
        /// Ignored outside the TREE state or for a page above m_iCraftTreeMaxNo. The tree object is
        /// hidden here, and InitUnitTreeSelect makes it active again after the rebuild.
        /// </summary>
        public void CraftTreeWarp(int pageNo) {
            if ((this.m_eCraftState == CCraft.eCRAFTSTATE.TREE) && (pageNo <= this.m_iCraftTreeMaxNo)) {
                CSoundMan.Play("SE_c_0002");
                s_sCraftHederName = this.GetTreeTitleText(pageNo);
                CMenuMan.Header.Caption = s_sCraftHederName;
                this.m_TreeScrollBar.value = 0f;
                this.m_TreeScrollView.ResetPosition();
                this.m_oTreeObj.SetActive(false);
                this.InitUnitTreeSelect(pageNo);
                base.StartCoroutine(this.coCraftTreeWarp());
            }
        }

        /// <summary>
        /// Waits one frame so the scroll view has laid out the new page before barSize is read.
        /// </summary>
        public IEnumerator coCraftTreeWarp() {
            yield return 0;
            this.CheckCraftTreeHeight();
        }

        /// <summary>
        /// Sets every unit on the current page to one of three states. A locked page, or a non-zero
        /// page during the early tutorial, gives greyed and not craftable. A made variant gives
        /// normal and craftable. A made neighbour or a -999 entry gives craftable but greyed. Then
        /// it lights or greys each line. Returns whether any unit is craftable; the unit pass must
        /// come first because the line pass reads m_bCraft from m_dicTreeUnit.
        /// </summary>
        public bool CraftTreeUnitOpen(bool bLinePerformance = false) {
            bool bOpen;
            bool bAnyCraftable = false;
            foreach (CCraftTreeUnitNode node in this.m_cCraftTree.m_dicUnitNode.Values) {
                if (node.m_PageNo == this.m_CraftTreePage) {
                    if (!this.m_bCraftOK || (CDebugParam.Instance.Tutorial.TutorialOn && ((CCLConnect.Instance.m_iTutorialState < 0x3e) && (node.m_PageNo != 0)))) {
                        this.m_dicTreeUnit[node.m_ID].UnitCraftOK(false, false, true);
                        this.m_dicTreeUnit[node.m_ID].UnitGrayOut(true, null);
                    }
                    else if (this.CheckMakedUnit(node.m_ID, 0)) {
                        this.m_dicTreeUnit[node.m_ID].UnitGrayOut(false, null);
                        this.m_dicTreeUnit[node.m_ID].UnitCraftOK(true, false, true);
                        bAnyCraftable = true;
                    }
                    else {
                        bOpen = false;
                        foreach (int adjacentID in node.m_AdjacentUnitID) {
                            // A -999 adjacency entry opens the unit with no made neighbour.
                            if ((adjacentID == -999) || this.CheckMakedUnit(adjacentID, 0)) {
                                bOpen = true;
                                break;
                            }
                        }
                        if (bOpen) {
                            this.m_dicTreeUnit[node.m_ID].UnitCraftOK(true, true, true);
                            bAnyCraftable = true;
                        }
                        else {
                            this.m_dicTreeUnit[node.m_ID].UnitCraftOK(false, false, true);
                        }
                        this.m_dicTreeUnit[node.m_ID].UnitGrayOut(true, null);
                    }
                }
            }
            // Stops effects started by an earlier call so they don't run over the new states. The
            // counter restarts with them.
            for (int i = 0; i < this.m_listCoLinePerformance.Count; i++) {
                base.StopCoroutine(this.m_listCoLinePerformance[i]);
            }
            this.m_listCoLinePerformance.Clear();
            this.m_iLinePerformanceNum = 0;
            CCraftUnit unit = null;
            GameObject oCraftLine;
            Vector3 vGoal;
            foreach (CCraftTreeLineInfo current in this.m_dicTreeLine.Values) {
                if (!this.m_bCraftOK) {
                    bOpen = false;
                }
                else {
                    bOpen = false;
                    // WARP lines open once the linked unit has a made variant. CT_LINK_OBJ lines
                    // open when the linked unit is craftable. ENABLE lines are open whenever
                    // crafting is. Unit to unit lines need both ends craftable.
                    switch (current.m_ConnectNo1) {
                        case -1:
                            if (this.CheckMakedUnit(current.m_ConnectNo2, 0)) {
                                bOpen = true;
                            }
                            break;

                        case -2:
                            if (this.m_dicTreeUnit[current.m_ConnectNo2].m_bCraft) {
                                bOpen = true;
                            }
                            break;

                        case -999:
                            bOpen = true;
                            break;

                        default:
                            if (this.m_dicTreeUnit[current.m_ConnectNo1].m_bCraft && this.m_dicTreeUnit[current.m_ConnectNo2].m_bCraft) {
                                bOpen = true;
                            }
                            break;
                    }
                }
                if (bOpen) {
                    if (bLinePerformance) {
                        // Only a line touching the selected base unit, and whose tween is not yet
                        // running, gets the travelling effect. Every other open line just starts
                        // its tween.
                        if (!current.m_cLineAction.m_Tweener.enabled && ((current.m_ConnectNo1 == this.m_cUnitStoneMain.m_iSelectBaseSkinUnitID) || (current.m_ConnectNo2 == this.m_cUnitStoneMain.m_iSelectBaseSkinUnitID))) {
                            oCraftLine = UnityEngine.Object.Instantiate(this.m_cCraftTreeObj.m_UnitCraftLine);
                            oCraftLine.transform.parent = this.m_tTreeParent;
                            // The effect starts at the selected unit and travels to the other end.
                            // The target unit is shown as craftable without its final flag until
                            // coLinePerformance finishes.
                            if (this.m_cUnitStoneMain.m_iSelectBaseSkinUnitID == current.m_ConnectNo2) {
                                oCraftLine.transform.localPosition = this.m_dicTreeUnit[current.m_ConnectNo2].m_Trans.localPosition;
                                if (current.m_ConnectNo1 >= 0) {
                                    unit = this.m_dicTreeUnit[current.m_ConnectNo1];
                                    unit.UnitCraftOK(true, true, false);
                                    vGoal = this.m_dicTreeUnit[current.m_ConnectNo1].m_Trans.localPosition;
                                }
                                else {
                                    // For a marker end, the goal starts at the line centre and
                                    // moves half the width toward the marker. bWarpPlus on a
                                    // horizontal line means the marker is to the left, so x
                                    // decreases. On a vertical line it means the marker is lower
                                    // on screen, so y decreases.
                                    vGoal = current.m_Obj.transform.localPosition;
                                    if (current.m_bSide && current.m_bWarpPlus) {
                                        vGoal.x -= current.m_Sprite.width * 0.5f;
                                    }
                                    else if (current.m_bSide && !current.m_bWarpPlus) {
                                        vGoal.x += current.m_Sprite.width * 0.5f;
                                    }
                                    else if (!current.m_bSide && current.m_bWarpPlus) {
                                        vGoal.y -= current.m_Sprite.width * 0.5f;
                                    }
                                    else {
                                        vGoal.y += current.m_Sprite.width * 0.5f;
                                    }
                                }
                            }
                            else {
                                oCraftLine.transform.localPosition = this.m_dicTreeUnit[current.m_ConnectNo1].m_Trans.localPosition;
                                unit = this.m_dicTreeUnit[current.m_ConnectNo2];
                                unit.UnitCraftOK(true, true, false);
                                vGoal = this.m_dicTreeUnit[current.m_ConnectNo2].m_Trans.localPosition;
                            }
                            oCraftLine.transform.localScale = Vector3.one;
                            IEnumerator routine = this.coLinePerformance(oCraftLine.transform, vGoal, current, unit);
                            base.StartCoroutine(routine);
                            this.m_listCoLinePerformance.Add(routine);
                        }
                        else {
                            current.m_cLineAction.ActiveTween(true);
                        }
                    }
                    else {
                        current.m_cLineAction.ActiveTween(true);
                    }
                }
                else {
                    current.m_Sprite.color = Color.gray;
                    current.m_cLineAction.ActiveTween(false);
                }
            }
            // The selection is used once: it is cleared after this pass, so a later call does not
            // replay the effect.
            this.m_cUnitStoneMain.m_iSelectBaseSkinUnitID = 0;
            // A locked page always reports false.
            if (!this.m_bCraftOK) {
                bAnyCraftable = false;
            }
            return bAnyCraftable;
        }

        /// <summary>
        /// Returns true if any created unit, or PlusID, is among the variants of baseID. For
        /// example, variants {10, 110} and created units {3, 110} give true.
        /// </summary>
        private bool CheckMakedUnit(int baseID, int PlusID = 0) {
            List<int> lsSPArt = this.m_cUnitStoneMain.BaseArttoSPArt(baseID);
            int[] createdUnitList = this.m_cCollectionData.GetCreatedUnitList();
            foreach (int createdID in createdUnitList) {
                if (lsSPArt.Contains(createdID)) {
                    return true;
                }
            }
            if (lsSPArt.Contains(PlusID)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs one travelling line effect: the effect stays hidden for 0.6 s, then moves toward
        /// vGoal, then is destroyed. After that it restores the target unit's full craft state,
        /// counts the finished effect in m_iLinePerformanceNum, and starts the line's tween offset
        /// by the elapsed time.
        /// </summary>
        private IEnumerator coLinePerformance(Transform trans, Vector3 vGoal, CCraftTreeLineInfo treeLine, CCraftUnit craftunit) {
            float timeStart = Time.time;
            trans.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.6f);
            if (this.m_cPlaybackPerform3.GetStatus() != CriAtomExPlayback.Status.Removed) {
                this.m_cPlaybackPerform3 = CSoundMan.Play("SE_m_0013");
            }
            // A destroyed Unity object compares equal to null, so nothing below runs if the effect
            // object is gone after the wait.
            if (trans != null) {
                trans.gameObject.SetActive(true);
                Vector3 vPos = trans.localPosition;
                Vector3 vAdd = vGoal - vPos;
                float x = vAdd.x;
                float y = vAdd.y;
                bool bForward = true;
                // Picks the axis with the larger distance, and uses the sign on that axis for
                // direction. An offset of (-100, 10) runs along x backward.
                if (x <= 0f) {
                    x = -x;
                }
                if (y <= 0f) {
                    y = -y;
                }
                bool bAlongX = false;
                if (y < x) {
                    bAlongX = true;
                    if (vAdd.x < 0f) {
                        bForward = false;
                    }
                }
                else {
                    bAlongX = false;
                    if (vAdd.y < 0f) {
                        bForward = false;
                    }
                }
                // Each frame adds 5% of the full offset, so the loop takes about 20 frames and
                // stops once the chosen axis reaches or passes the goal. A zero offset takes the
                // forward y branch and exits at once.
                vAdd = (vGoal - vPos) * 0.05f;
                if (bAlongX) {
                    if (bForward) {
                        while (vPos.x < vGoal.x) {
                            vPos += vAdd;
                            trans.localPosition = vPos;
                            yield return new WaitForEndOfFrame();
                        }
                    }
                    else {
                        while (vPos.x > vGoal.x) {
                            vPos += vAdd;
                            trans.localPosition = vPos;
                            yield return new WaitForEndOfFrame();
                        }
                    }
                }
                else if (bForward) {
                    while (vPos.y < vGoal.y) {
                        vPos += vAdd;
                        trans.localPosition = vPos;
                        yield return new WaitForEndOfFrame();
                    }
                }
                else {
                    while (vPos.y > vGoal.y) {
                        vPos += vAdd;
                        trans.localPosition = vPos;
                        yield return new WaitForEndOfFrame();
                    }
                }
                yield return new WaitForSeconds(0.5f);
                if (trans != null) {
                    UnityEngine.Object.Destroy(trans.gameObject);
                }
                if (craftunit != null) {
                    craftunit.UnitCraftOK(true, true, true);
                }
                this.m_iLinePerformanceNum++;
                treeLine.m_cLineAction.ActiveTweenAction(Time.time - timeStart);
            }
        }

        /// <summary>
        /// Runs only while CCLConnect.Instance.IsOnline is false. It rebuilds the page of each node
        /// whose ID matches, then opens the detail view for the matching unit icon.
        /// </summary>
        public void ClickRecommendUnit(int unitNo) {
            if (!CCLConnect.Instance.IsOnline) {
                foreach (CCraftTreeUnitNode node in this.m_cCraftTree.m_dicUnitNode.Values) {
                    if (node.m_ID != unitNo) {
                        continue;
                    }
                    this.InitUnitTreeSelect(node.m_PageNo);
                    s_sCraftHederName = this.GetTreeTitleText(node.m_PageNo);
                    CMenuMan.Header.Caption = s_sCraftHederName;
                    foreach (CCraftUnit unit in this.m_dicTreeUnit.Values) {
                        if (unit.m_UnitDispMasterData.ID == unitNo) {
                            this.DetailDisp(unit.m_UnitDispMasterData, unit.m_UnitMasterData, unit.m_Trans.localPosition, unit.name, true);
                            CTutorial.Instance.CheckIconCraftMake(this.m_MakeUnitNo);
                            this.ChangeMakeUnitButton();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the analytics event, plays the sound, and starts the purchase flow.
        /// </summary>
        public void PurchaseEnergyBottle() {
            MetapsAnalyticsScript.TrackEvent("EnergyBottle", "Open");
            CSoundMan.Play("SE_c_0002");
            base.StartCoroutine(this.CoPurchaseEnergyBottle());
        }

        /// <summary>
        /// Polls bConnecting each frame until the product list request ends. It then brings the buy
        /// window forward and opens it with the current normal, high and god bottle counts.
        /// </summary>
        private IEnumerator CoPurchaseEnergyBottle() {
            CWebAPIAccess.Instance.GetProductList(false, false, string.Empty, string.Empty);
            while (CWebAPIAccess.Instance.bConnecting) {
                yield return 0;
            }
            CBuyOptionEnergyBottle.Instance.transform.localPosition = new Vector3(0f, 0f, -600f);
            int[] material = new int[3];
            material[0] = this.m_cItemData.GetItemNumber(eITEM.NORMAL_ENERGY_BOTTLE);
            material[1] = this.m_cItemData.GetItemNumber(eITEM.HIGH_ENERGY_BOTTLE);
            material[2] = this.m_cItemData.GetItemNumber(eITEM.GOD_ENERGY_BOTTLE);
            CBuyOptionEnergyBottle.Instance.Open(new Action<bool>(this.EnergyBottleBuyResult), material);
        }

        /// <summary>
        /// On success the item data is reloaded from the listener so the make button reflects the
        /// new counts. The header is restored either way.
        /// </summary>
        private void EnergyBottleBuyResult(bool bOK) {
            if (bOK) {
                this.m_cItemData.SetPacket(CCLConnect.Listener.ItemData);
                this.ChangeMakeUnitButton();
            }
            CMenuMan.Header.RootObj.SetActive(true);
        }

        private void EnergyBottleBuyOptionCallBack(bool buy, int amount) {
            if (buy) {
                // The amount is passed on to CoPurchaseEnergyBottle(int), which stores it for
                // OnClickEnergyBottleYesNo.
                base.StartCoroutine(this.CoPurchaseEnergyBottle(amount));
            }
            CUIBuyOption.Instance.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Stores amount for OnClickEnergyBottleYesNo, waits a frame, and fetches the product list.
        /// It then opens the confirmation with the total price, unit price times amount; for
        /// example, 30 times 3 shows 90.
        /// </summary>
        private IEnumerator CoPurchaseEnergyBottle(int amount) {
            this.m_iEnergyBottlePurchaseAmount = amount;
            yield return null;
            CWebAPIAccess.Instance.GetProductList(false, false, string.Empty, string.Empty);
            while (CWebAPIAccess.Instance.bConnecting) {
                yield return 0;
            }
            CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0f, 0f, -600f);
            CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;
            CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 479), string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 474), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 481), amount), CWebAPIAccess.Instance.m_SingleItem.energyBottleSPrice * amount, new Action<bool>(this.OnClickEnergyBottleYesNo), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1b1), string.Empty);
        }

        /// <summary>
        /// Both answers lower the window again. Only yes buys, using the stored amount, with
        /// CBPurchaseEnergyBottle as the result callback.
        /// </summary>
        public void OnClickEnergyBottleYesNo(bool bYes) {
            if (bYes) {
                CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
                CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
                CWebAPIAccess.Instance.PurchaseItem(CWebAPIAccess.Instance.m_SingleItem.energyBottleSProductID, new Action<CWebAPIAccess.ePURCHASERESULT>(this.CBPurchaseEnergyBottle), this.m_iEnergyBottlePurchaseAmount);
            }
            else {
                CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
                CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
            }
        }

        /// <summary>
        /// Raises the shared window before showing a result. Success leads to the itembox check;
        /// OVER_LIMIT and any other result that is not handled show the same failure text.
        /// </summary>
        private void CBPurchaseEnergyBottle(CWebAPIAccess.ePURCHASERESULT result) {
            CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0f, 0f, -600f);
            CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;
            switch (result) {
                case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
                    CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 479), string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 420), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 481)), new Action<bool>(this.OnClcikClosePurchaseResultEnergyBottle), string.Empty);
                    break;

                case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
                    CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 479), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1ac), new Action<bool>(this.OnClickClosePurchaseResultFailure), string.Empty);
                    break;

                case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
                    CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
                    break;

                default:
                    CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 479), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1ac), new Action<bool>(this.OnClickClosePurchaseResultFailure), string.Empty);
                    break;
            }
        }

        /// <summary>
        /// Lowers the window back to its resting position and sorting order.
        /// </summary>
        private void OnClickClosePurchaseResultFailure(bool ok) {
            CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
            CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
        }

        /// <summary>
        /// When the store box flag is set, an extra notice is shown first, and its OK leads to the
        /// same close.
        /// </summary>
        private void OnClcikClosePurchaseResultEnergyBottle(bool ok) {
            if (CCLConnect.Listener.UpdateStorebox.b_itembox) {
                CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 479), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1a5), new Action<bool>(this.ClosePaurchaseResultEnergyBottle), string.Empty);
            }
            else {
                this.ClosePaurchaseResultEnergyBottle(true);
            }
        }

        /// <summary>
        /// Lowers the window, then starts the refresh that shows what was received.
        /// </summary>
        private void ClosePaurchaseResultEnergyBottle(bool b) {
            CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
            CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
            base.StartCoroutine(this.CoAfterPurchaseEnergyBottle());
        }

        /// <summary>
        /// Takes a snapshot of the bottle counts before the craft connection, and waits each fixed
        /// update until IsOnline turns false. It then reloads item data and opens the material
        /// window with the snapshot and the received result.
        /// </summary>
        private IEnumerator CoAfterPurchaseEnergyBottle() {
            int[] beforemate = new int[3];
            beforemate[0] = this.m_cItemData.GetItemNumber(eITEM.NORMAL_ENERGY_BOTTLE);
            beforemate[1] = this.m_cItemData.GetItemNumber(eITEM.HIGH_ENERGY_BOTTLE);
            beforemate[2] = this.m_cItemData.GetItemNumber(eITEM.GOD_ENERGY_BOTTLE);
            CCLConnect.Instance.ConnectCraftUnit();
            while (CCLConnect.Instance.IsOnline) {
                yield return new WaitForFixedUpdate();
            }
            this.m_cItemData.SetPacket(CCLConnect.Listener.ItemData);
            CUIMaterialGetWindow.Instance.transform.localPosition = new Vector3(0f, 0f, -600f);
            CUIMaterialGetWindow.Instance.Open(beforemate, CCLConnect.Listener.UpdateStorebox.result_energybottle, true);
            CUICraftMaterial.Instance.Set(this.m_cItemData.GetItemNumber(eITEM.NORMAL_ENERGY_BOTTLE), this.m_cItemData.GetItemNumber(eITEM.HIGH_ENERGY_BOTTLE), this.m_cItemData.GetItemNumber(eITEM.GOD_ENERGY_BOTTLE));
            // The screen cover blocks input for 1.2 s so a held tap doesn't close the material
            // window at once.
            CUIScreenCoverCollider.Instance.Enable = true;
            yield return new WaitForSeconds(1.2f);
            CUIScreenCoverCollider.Instance.Enable = false;
            // Checks each frame; a held left mouse button closes the material window. The make
            // button is refreshed once it closes either way.
            while (CUIMaterialGetWindow.Instance.gameObject.activeInHierarchy) {
                yield return null;
                if (Input.GetMouseButton(0)) {
                    CUIMaterialGetWindow.Instance.OnClickBackBlack();
                    CUIMaterialGetWindow.Instance.transform.localPosition = Vector3.zero;
                    break;
                }
            }
            this.ChangeMakeUnitButton();
        }

    }
}
