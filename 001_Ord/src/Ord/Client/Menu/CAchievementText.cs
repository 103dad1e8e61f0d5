/*
 * Builds a grid of achievement rows from a list of entries. Callers add entries with
 * AddAchievementData, then call SetAchievementData. That call clones one row per entry from
 * m_ItemTemp under m_tItems, switches its completed or incomplete visuals, and repositions the
 * grid once. m_isSetted makes later calls do nothing until ResetData destroys the rows and clears
 * both lists.
 */
using UnityEngine;
using Ord.Client.Render;
using System.Collections.Generic;

namespace Ord.Client.Menu
{
    /// <summary>
    /// アチーブメント用テキストコントローラ
    /// </summary>
    public class CAchievementText : MonoBehaviour
{
    /// <summary>
    /// Value type, so each entry in m_AchievementDataList is its own copy.
    /// </summary>
    public struct sAchievementData
        {
            public string Name;
            public bool isComp;
            public int Id;
        };

    public Transform m_tItems;                              // 各アイテムの親項目
    public GameObject m_ItemTemp;                           // アイテムのテンプレート
    public GameObject m_RewardTemp;                         // 報酬クエストのテンプレート
    public UIGrid m_UIGrid;                                 // UIGrid

    public List<sAchievementData> m_AchievementDataList = new List<sAchievementData>();   // アチーブメントのデータのリスト
    public List<GameObject> m_AchievementItemList = new List<GameObject>();         // 生成済みアチーブメントアイテムリスト
                
    /// <summary>
    /// Once true, SetAchievementData returns at once. Only ResetData clears it.
    /// </summary>
    private bool m_isSetted;                                // セット設定済み

	private void Awake()
	{
        m_isSetted = false;
	}
	
	void Start () {

    }

    /// <summary>
    /// データのリセット(再配置用)
    /// </summary>
    public void ResetData()
    {
        foreach (GameObject item in m_AchievementItemList)
        {
            // Destroy takes effect at the end of the frame, so the old items are detached first
            // to keep them out of the layout during that frame.
            item.transform.parent = null;
            Destroy(item);
        }
        // The data list is cleared as well, so every entry must be added again before the next
        // SetAchievementData.
        m_AchievementItemList.Clear();
        m_AchievementDataList.Clear();
        m_isSetted = false;
    }
    /// <summary>
    /// データを登録する
    /// </summary>
    /// <param name="name">名前</param>
    /// <param name="id">アチーブメントID</param>
    /// <param name="comp">達成済みフラグ</param>
    public void AddAchievementData( string name, int id, bool comp )
    {
        sAchievementData Data;
        Data = new sAchievementData();
        Data.Name = name;
        Data.isComp = comp;
        Data.Id = id;
        m_AchievementDataList.Add( Data );
    }

    /// <summary>
    /// アチーブメントのデータを基に配置設定する
    /// </summary>
    public void SetAchievementData()
    {
        // 設定済ならリターン
        if (m_isSetted) return;

        // With no entries, no rows are built and the grid is not repositioned. The flag is still
        // set, so entries added later without ResetData are not shown.
        if (m_AchievementDataList.Count > 0)
        {
            int nCnt = 0;
            // 各データのループ
            foreach (sAchievementData data in m_AchievementDataList )
            {
                // 生成
                GameObject item = GameObject.Instantiate(m_ItemTemp) as GameObject;
                CRenderDef.AddChild( m_tItems, item.transform );
                // The clone is switched active so the row shows even when the template object
                // itself is inactive.
                item.SetActive( true );

                // 名前を付ける
                item.name = "Item" + nCnt++;

                // 各設定
                item.transform.FindChild("NameLabel").GetComponent<UILabel>().text = data.Name;
                // A completed entry shows CompLabel and Flash and hides IncompLabel. An incomplete
                // entry shows the reverse.
                item.transform.FindChild("CompLabel").gameObject.SetActive( data.isComp );
                item.transform.FindChild("IncompLabel").gameObject.SetActive(!data.isComp);
                item.transform.FindChild("Flash").gameObject.SetActive(data.isComp);

                m_AchievementItemList.Add(item);
            }

            // Called once, after all rows exist, so the grid lays them out in a single pass.
            m_UIGrid.Reposition();
        }
            
        m_isSetted = true;
    }
}
}
