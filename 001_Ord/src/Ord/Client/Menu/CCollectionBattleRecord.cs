/*
 * Builds a scrollable list of battle-record entries for one of three tabs. Initialize finds the UI
 * objects and wires the tab buttons. It then groups the award-record master data by category and
 * table into masterDataList and opens the first tab. Each tab click rebuilds the list for its
 * category. OpenTab clears the rows spawned earlier, then adds a header per table and a row per
 * record, stacking them downward from y = 0, and sizes the scroll sprite and container to the
 * total height. Rows come from the prefab loader when one exists, otherwise from Instantiate, and
 * ScrollViewClear removes them the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
    public class CCollectionBattleRecord : MonoBehaviour
    {
        /// <summary>
        /// Null until the first GetUIParts call, which uses it to tell whether the lookups have
        /// already been done.
        /// </summary>
        Transform m_tUIRoot = null;

        /// <summary>
        /// The same container is kept as a Transform, to parent the spawned rows, and as a
        /// GameObject, to toggle it off and on after a rebuild.
        /// </summary>
        Transform m_t_Container;
        GameObject m_g_Container;
        /// <summary>
        /// Template objects that are cloned for headers and for the four row layouts; OpenTab picks
        /// one layout per record.
        /// </summary>
        GameObject m_g_OriginalHeader;
        GameObject m_g_OriginalItem;
        GameObject m_g_OriginalItemBig;
        GameObject m_g_OriginalItemVictoryOrDefeat;
        GameObject m_g_OriginalItemGodRank;
        UISprite m_c_ScrollSprite;
        UIScrollView m_cScrollView;
        UIScrollBar m_cScrollBar;
        /// <summary>
        /// Highlights under the three header buttons, indexed 0 to 2 in tab order and toggled by
        /// SetLights.
        /// </summary>
        GameObject[] m_gSelectionLights;


        Transform m_t_Scroll;

        /// <summary>
        /// Records grouped by Awarrecord_tipe (outer key, the tab category) and then by
        /// Awarrecord_table (inner key), with each inner list sorted by Awarrecord_priority
        /// ascending.
        /// </summary>
        Dictionary<int, Dictionary<int, List<MAwarrecordMasterData>>> masterDataList;

        /// <summary>
        /// The order matters: GetUIParts must fill the fields before anything reads them, and
        /// ParseMasterData must run before OpenTab1 because OpenTab indexes masterDataList.
        /// </summary>
        public void Initialize()
        {
            GetUIParts();
            m_tUIRoot.gameObject.SetActive(true);

            UIButton Button1 = m_tUIRoot.FindChild("Header/1").GetComponent<UIButton>();
            UIButton Button2 = m_tUIRoot.FindChild("Header/2").GetComponent<UIButton>();
            UIButton Button3 = m_tUIRoot.FindChild("Header/3").GetComponent<UIButton>();
            // EventDelegate.Set replaces any earlier handlers instead of adding to them, so
            // calling Initialize again does not stack click callbacks.
            EventDelegate.Set(Button1.onClick, OnClickTab1);
            EventDelegate.Set(Button2.onClick, OnClickTab2);
            EventDelegate.Set(Button3.onClick, OnClickTab3);

            ParseMasterData();
            OpenTab1();

            // スクロールバーを上にセット
            m_cScrollView.movement = UIScrollView.Movement.Vertical;
            m_cScrollView.ResetPosition();
        }

        private void GetUIParts()
        {
            // The lookups run only once per instance; later Initialize calls reuse the cached
            // references.
            if (m_tUIRoot == null)
            {
                m_tUIRoot = transform.FindChild("UI_CollectionBattleRecord");
                m_t_Container = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll/Container");
                m_g_Container = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll/Container").gameObject;
                m_g_OriginalHeader = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll/Header").gameObject;
                m_g_OriginalItem = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll/Item").gameObject;
                m_g_OriginalItemBig = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll/ItemBig").gameObject;
                m_g_OriginalItemVictoryOrDefeat = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll/ItemVictoryDefeat").gameObject;
                m_g_OriginalItemGodRank = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll/ItemGodRank").gameObject;
                m_c_ScrollSprite = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll").GetComponent<UISprite>();
                m_t_Scroll = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll");
                m_cScrollBar = m_tUIRoot.FindChild("ScrollBarHeight_Base").GetComponent<UIScrollBar>();
                m_cScrollView = m_tUIRoot.FindChild("ScrollBack/ScrollView").GetComponent<UIScrollView>();
                m_gSelectionLights = new GameObject[3];
                m_gSelectionLights[0] = m_tUIRoot.FindChild("Header/1/SelectionLight").gameObject;
                m_gSelectionLights[1] = m_tUIRoot.FindChild("Header/2/SelectionLight").gameObject;
                m_gSelectionLights[2] = m_tUIRoot.FindChild("Header/3/SelectionLight").gameObject;
            }
        }

        void Start()
        {

        }

        void Update()
        {

        }

        private void ParseMasterData()
        {
            masterDataList = new Dictionary<int, Dictionary<int, List<MAwarrecordMasterData>>>();
            List<int> ids = new List<int>(MAwarrecordMaster.Instance.GetIDs());
            foreach (int id in ids)
            {
                MAwarrecordMasterData data;
                MAwarrecordMaster.Instance.TryGetMasterData(id, out data);
                int Category = data.Awarrecord_tipe;
                // A category or table bucket is created the first time it is seen, so every record
                // lands in an existing list.
                if (!masterDataList.ContainsKey(Category)) masterDataList.Add(Category, new Dictionary<int, List<MAwarrecordMasterData>>());
                int List = data.Awarrecord_table;
                if (!masterDataList[Category].ContainsKey(List)) masterDataList[Category].Add(List, new List<MAwarrecordMasterData>());
                masterDataList[Category][List].Add(data);
            }

            // sort
            foreach (int Category in masterDataList.Keys)
            {
                foreach (int List in masterDataList[Category].Keys)
                {
                    masterDataList[Category][List].Sort(
                        (MAwarrecordMasterData a, MAwarrecordMasterData b) =>
                        {
                            // The subtraction comparator sorts by ascending priority: for
                            // priorities 3 and 1 it returns 2, which puts the priority 1 record
                            // first.
                            return a.Awarrecord_priority - b.Awarrecord_priority;
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Category must be a key of masterDataList, or the indexer throws KeyNotFoundException.
        /// ypos tracks the top of the next row and only ever decreases.
        /// </summary>
        private void OpenTab(int Category)
        {
            ScrollViewClear();
            float ypos = 0.0f;
            foreach (int List in masterDataList[Category].Keys)
            {
                // Table 1 is skipped on every tab.
                if (List == 1) continue;
                GameObject HeaderObj;
                if (CPrefabLoader.Instance != null)
                    HeaderObj = CPrefabLoader.Instance.Spawn(m_g_OriginalHeader);
                else
                    HeaderObj = (GameObject)GameObject.Instantiate(m_g_OriginalHeader);
                HeaderObj.transform.parent = m_t_Container;
                HeaderObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                HeaderObj.transform.FindChild("Title").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.AWARRECORD_TABLE, List);
                HeaderObj.SetActive(true);
                HeaderObj.transform.localPosition = new Vector3(0, ypos, 0);
                // Each header or row moves the cursor down by the height of its Back sprite, so
                // entries stack without gaps; for example, a 60-high header moves ypos from 0 to
                // -60.
                ypos -= HeaderObj.transform.FindChild("Back").GetComponent<UISprite>().localSize.y;

                foreach (MAwarrecordMasterData data in masterDataList[Category][List])
                {
                    MReferStatusMasterData RefStatus;
                    MReferStatusMaster.Instance.TryGetMasterData(data.Record_refer_status, out RefStatus);
                    // A record whose referenced status is missing is logged and gets no row, and
                    // the cursor does not move.
                    if (RefStatus == null)
                    {
                        CLogMan.Log("Error! No MasterData");
                        continue;
                    }

                    GameObject Obj;
                    // The layout checks run in this order, so records 49 and 50 take the big
                    // layout even when their category would match a later branch.
                    if (data.ID ==49 || data.ID==50)
                    {
                        if (CPrefabLoader.Instance != null)
                            Obj = CPrefabLoader.Instance.Spawn(m_g_OriginalItemBig);
                        else
                            Obj = (GameObject)GameObject.Instantiate(m_g_OriginalItemBig);
                    }
                    else if (RefStatus.Refer_category_id == 86)
                    {
                        if (CPrefabLoader.Instance != null)
                            Obj = CPrefabLoader.Instance.Spawn(m_g_OriginalItemVictoryOrDefeat);
                        else
                            Obj = (GameObject)GameObject.Instantiate(m_g_OriginalItemVictoryOrDefeat);
                    }
                    else if (RefStatus.Refer_category_id == 41)
                    {
                        if (CPrefabLoader.Instance != null)
                            Obj = CPrefabLoader.Instance.Spawn(m_g_OriginalItemGodRank);
                        else
                            Obj = (GameObject)GameObject.Instantiate(m_g_OriginalItemGodRank);
                    }
                    else
                    {
                        if (CPrefabLoader.Instance != null)
                            Obj = CPrefabLoader.Instance.Spawn(m_g_OriginalItem);
                        else
                            Obj = (GameObject)GameObject.Instantiate(m_g_OriginalItem);
                    }
                    Obj.transform.parent = m_t_Container;
                    Obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    Obj.transform.FindChild("Title").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.AWARRECORD_NAME, data.ID);
                    // The score is an int, so the unit conversions below truncate: with unit h,
                    // 5399 shows 1h and 7200 shows 2h. A unit of none shows only the number.
                    int Score = CCLConnect.Instance.ScoreData.GetScore(data.Record_refer_status);
                    string Unit = data.Record_unit;
                    if (Unit == "none") Unit = string.Empty;
                    if (Unit == "h") Score /= 3600;
                    if (Unit == "km") Score /= 1000;
                    Obj.transform.FindChild("Value").GetComponent<UILabel>().text = Score.ToString() + Unit;

                    if (RefStatus.Refer_category_id == 41)
                    {//神ランク
                        Obj.transform.FindChild("UI_GodRankIcon").GetComponent<Ord.Client.Render.UI.CUIGodRankIcon>().SetGodRankIcon(Score);
                    }
                    // For this category the score is a bit field. Bits are read from bit 0 for
                    // Limit entries, capped at 10, writing ○ for a set bit and × for a clear one,
                    // and the string is padded to ten characters with －. With Limit 3 and Score 5
                    // (binary 101) the result is ○×○ followed by seven －, split into ○×○－－ and
                    // －－－－－, which replaces the numeric text set above.
                    if (RefStatus.Refer_category_id == 86)
                    {
                        string WTStatus = string.Empty;
                        int Limit = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 26);
                        if (Limit < 0) CLogMan.Log("★ERROR! ワールドバトル参加回数");
                        if (Limit > 10) Limit = 10;
                        // Only the low ten bits are kept, matching the ten characters shown.
                        int WTFlag = Score & 0x3FF;
                        for (int i = 0; i < Limit; ++i)
                        {
                            if ((WTFlag % 2) == 1) WTStatus += "○";
                            else WTStatus += "×";
                            WTFlag = WTFlag >> 1;
                        }
                        for (int i = 0; i < 10 - Limit; ++i)
                        {
                            WTStatus += "－";
                        }
                        // Both Substring calls need at least ten characters; the padding loop
                        // supplies exactly ten whenever Limit is between 0 and 10.
                        Obj.transform.FindChild("Value").GetComponent<UILabel>().text = WTStatus.Substring(0, 5);
                        Obj.transform.FindChild("Value2").GetComponent<UILabel>().text = WTStatus.Substring(5, 5);
                    }

                    Obj.transform.localPosition = new Vector3(0, ypos, 0);
                    Obj.SetActive(true);
                    ypos -= Obj.transform.FindChild("Back").GetComponent<UISprite>().localSize.y;
                }
            }
            // Sizes the scroll area to the content. With rows totalling 600, ypos is -600, so the
            // sprite height becomes 600, the scroll sits at y -300 and the container at local y
            // 250, which puts the container origin 50 units below the scroll's parent origin.
            m_c_ScrollSprite.height = -(int)ypos;
            m_t_Scroll.localPosition = new Vector3(0.0f, ypos / 2.0f, 0.0f);
            m_t_Container.localPosition = new Vector3(0.0f, (-ypos / 2.0f) - 50.0f, 0.0f);
            m_cScrollBar.value = 0.0f;
            // ResizeCollider makes the collider follow the new height so drags cover the whole
            // list.
            m_c_ScrollSprite.ResizeCollider();
            // スクロールバーをリセットすると、人のいないところまでスクロールバーが動いてしまうので、強引にスクロールバーを更新
            m_g_Container.SetActive(false);
            m_g_Container.SetActive(true);
        }


        /// <summary>
        /// The parameters map to the three header highlights in tab order.
        /// </summary>
        private void SetLights(bool bLeft, bool bCenter, bool bRight)
        {
            m_gSelectionLights[0].SetActive(bLeft);
            m_gSelectionLights[1].SetActive(bCenter);
            m_gSelectionLights[2].SetActive(bRight);
        }

        /// <summary>
        /// Each click handler rebuilds its tab and then plays the same sound effect.
        /// </summary>
        private void OnClickTab1()
        {
            OpenTab1();

            // SE
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
        }

        private void OnClickTab2()
        {
            OpenTab2();
            // SE
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
        }

        private void OnClickTab3()
        {
            OpenTab3();
            // SE
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
        }

        private void OpenTab1()
        {
            // 113, 114 and 115 are the Awarrecord_tipe values shown by tabs 1 to 3, and each must
            // exist in masterDataList.
            OpenTab(113);
            SetLights(true, false, false);
        }

        private void OpenTab2()
        {
            OpenTab(114);
            SetLights(false, true, false);

        }

        private void OpenTab3()
        {
            OpenTab(115);
            SetLights(false, false, true);
        }

        // 「Header」、「ItemBig」、「Item」以外のオブジェクトを消去
        private void ScrollViewClear()
        {
            // The children are copied to a list first, so despawning or destroying them does not
            // change the collection while the container transform is being enumerated.
            List<Transform> t_list = new List<Transform>();
            foreach (Transform t in m_t_Container)
            {
                t_list.Add(t);
            }

            for (int i = t_list.Count - 1; i >= 0; i--)
            {
                if (t_list[i].name == "Header") continue;
                if (t_list[i].name == "Item") continue;
                if (t_list[i].name == "ItemBig") continue;
                // Removal mirrors how OpenTab created the rows: a pool despawn when the loader
                // exists, Destroy otherwise.
                if (CPrefabLoader.Instance != null)
                    CPrefabLoader.Instance.Despawn(t_list[i].gameObject);
                else
                    Destroy(t_list[i].gameObject);
            }
        }
    }
}
