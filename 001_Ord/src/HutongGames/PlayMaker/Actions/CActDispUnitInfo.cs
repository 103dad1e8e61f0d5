/*
 * PlayMaker action that copies its four no-draw flags, for the HP bar, name, ace crown and buff
 * icon, into CMenuMan's QuestSetting and then finishes.
 */
using Ord.Client.Menu;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("パーティ/ユニットに付随する情報の描画ON/OFF")]
    public class CActDispUnitInfo : CActBase
    {
        public bool m_bNoDrawHPBar;
        public bool m_bNoDrawName;
        public bool m_bNoDrawAceCrown;
        public bool m_bNoDrawBuffIcon;

        // Reset
        public override void Reset()
        {
            // All four default to false.
            m_bNoDrawHPBar = false;
            m_bNoDrawName = false;
            m_bNoDrawAceCrown = false;
            m_bNoDrawBuffIcon = false;
        }

        /// <summary>
        /// All four are written on every entry, so this replaces whatever an earlier action set.
        /// </summary>
        public override void OnEnter()
        {
            CMenuMan.Instance.QuestSetting.m_bNoDrawHPBar = m_bNoDrawHPBar;
            CMenuMan.Instance.QuestSetting.m_bNoDrawName = m_bNoDrawName;
            CMenuMan.Instance.QuestSetting.m_bNoDrawAceCrown = m_bNoDrawAceCrown;
            CMenuMan.Instance.QuestSetting.m_bNoDrawBuffIcon = m_bNoDrawBuffIcon;
            Finish();
        }
    }
}
