/*
 * Creates the row of unit stone widgets and refreshes them every frame from the render-side stone
 * data, summing the attack and HP of units in the field. Awake instantiates one CUIUnitStone
 * prefab under each anchor in m_UnitStoneObject, so stone i is paired with
 * CRenderData.StoneData[i] by index. Update runs UpdateClassData every frame and, when the render
 * setting asks for it, writes stone positions to the console.
 */
using UnityEngine;
using Ord.Client.Menu;
using Ord.Client.Render.Data;
using Ord.Common;
using Ord.Client.Render.Data.RenderClass;
using Ord.Client.Sound;
using Ord.Common.Enum;

namespace Ord.Client.Render.UI
{
    public class CUIUnitSlotManager : MonoBehaviour
    {
        /**   ユニットストーンのプレハブ   */
        [SerializeField]
        private GameObject m_UnitStonePrefab = null;

        [SerializeField]
        private GameObject[] m_UnitStoneObject = null;
        private CUIUnitStone[] m_cUIUnitStone;
        public CUIUnitStone[] UnitStones { get { return m_cUIUnitStone; } }

        /**   総合攻撃力・総合HP計算項目   */
        public UILabel m_AttackTotalLabel = null;
        public UILabel m_HPTotalLabel = null;

        /// <summary>
        /// Frame countdown for the position log: the first dump comes after 60 frames, then one
        /// every 180.
        /// </summary>
        private int m_LogTime = 60;
        public bool NoRender
        {
            set
            {
                gameObject.SetActive(!value);
            }
        }

        /// <summary>
        /// Index of the first stone whose Select is set, or -1 when none is selected.
        /// </summary>
        public int isSelectedUnitStoneNo
        {
            get
            {
                for (int i = 0; i < m_cUIUnitStone.Length; ++i)
                {
                    if(m_cUIUnitStone[i].Select == true)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        void Awake()
        {
            m_cUIUnitStone = new CUIUnitStone[m_UnitStoneObject.Length];

            for (int i = 0; i < m_UnitStoneObject.Length; ++i)
            {
                GameObject StoneObj = Instantiate(m_UnitStonePrefab);
                m_cUIUnitStone[i] = StoneObj.GetComponent<CUIUnitStone>();
                // Parenting and resetting the local position and scale place each stone exactly on
                // its anchor.
                StoneObj.transform.parent = m_UnitStoneObject[i].transform;
                StoneObj.transform.localPosition = Vector3.zero;
                StoneObj.transform.localScale = Vector3.one;

                UIWidget[] childs = StoneObj.GetComponentsInChildren<UIWidget>( true );
                for ( int j = 0; j < childs.Length; ++j )
                {
                    // Raises every widget depth of stone i by i, so where stones overlap, later
                    // stones draw above earlier ones.
                    childs[j].depth += i;
                }
            }
        }

        void Start()
        {
        }

        void Update()
        {
            UpdateClassData();
            if (CRenderSetting.Instance.OutLogUnitStonePos)
            {
                m_LogTime--;
                if (m_LogTime <= 0)
                {
                    m_LogTime = 180;
                    ConsoleInput.AddText("//**********//");
                    for (int i = 0; i < m_UnitStoneObject.Length; ++i)
                        ConsoleInput.AddText(m_UnitStoneObject[i].transform.localPosition.ToString() + m_cUIUnitStone[i].transform.localPosition.ToString() + m_cUIUnitStone[i].StoneMain.transform.localPosition.ToString());
                }
            }
        }

        //ユニットストーンをすべて未設置にする
        public void ResetData()
        {
            for (int i = 0; i < m_cUIUnitStone.Length; ++i)
            {
                m_cUIUnitStone[i].ResetData();
            }
        }

        //UICardControllerのデータを毎フレーム取得して、管理クラスの内部データを送る
        private void UpdateClassData()
        {
            int Attack = 0, HP = 0;
            for (int i = 0; i < m_cUIUnitStone.Length; ++i)
            {
                // CRenderData.StoneData is read by the same index, so it needs at least as many
                // entries as there are stones.
                m_cUIUnitStone[i].SetStoneData( CRenderData.StoneData[i] );
                // Only units in the field are counted. Example: sortied stones with attack 100 and
                // 250 and an unsortied stone with 400 give a total of 350.
                if (CRenderData.StoneData[i].m_isSortie == true)
                {
                    Attack += CRenderData.StoneData[i].m_UnitAtk; 
                    HP += CRenderData.StoneData[i].m_UnitHP; 
                }
            }
            // When the setting is off, both labels are hidden and the sums are discarded.
            if ( CRenderSetting.Instance.DispPartyStatus == true )
            {
                m_AttackTotalLabel.gameObject.SetActive( true );
                m_HPTotalLabel.gameObject.SetActive( true );
                m_AttackTotalLabel.text = Attack.ToString();
                m_HPTotalLabel.text = HP.ToString();
            }
            else
            {
                m_AttackTotalLabel.gameObject.SetActive( false );
                m_HPTotalLabel.gameObject.SetActive( false );
            }   
        }
    }
}
