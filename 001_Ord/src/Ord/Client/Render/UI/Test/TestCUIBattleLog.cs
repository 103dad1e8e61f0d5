namespace Ord.Client.Render.UI.Test
{
    using Common = Ord.Common;
    using UnityEngine;

    /// <summary>
    /// Holds sample battle-log entries for previewing icon and colour display.
    /// </summary>
    public class TestCUIBattleLog : MonoBehaviour
    {
        /// <summary>
        /// One entry for each condition icon, element and battle-point category. Each one pairs an
        /// icon key with the log colour it is shown in, plus a display label.
        /// </summary>
        private static readonly CUIBattleLog.LogInfo[] AllIconLogInfos = {
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.BUFFRIST, CUIBattleLog.eLogColor.BUFF, "強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.DEBUFFRIST, CUIBattleLog.eLogColor.DEBUFF, "弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.POISON, CUIBattleLog.eLogColor.DEBUFF, "毒アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SKILLSEAL, CUIBattleLog.eLogColor.DEBUFF, "スキル封印アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.CONTROL, CUIBattleLog.eLogColor.DEBUFF, "制御（スタン）アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.HPREGENE, CUIBattleLog.eLogColor.CURE, "HPリジェネアイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SPECIALSEAL, CUIBattleLog.eLogColor.DEBUFF, "通常攻撃封印アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.DEFENSERIST, CUIBattleLog.eLogColor.BUFF, "防御強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.DEFENSEDOWN, CUIBattleLog.eLogColor.DEBUFF, "防御弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SKILLDAMAGERIST, CUIBattleLog.eLogColor.BUFF, "スキル効果強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SKILLDAMAGEDOWN, CUIBattleLog.eLogColor.DEBUFF, "スキル効果弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SKILLDEFENSERIST, CUIBattleLog.eLogColor.BUFF, "スキル防御強化アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SKILLDEFENSEDOWN, CUIBattleLog.eLogColor.DEBUFF, "スキル防御弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.MOVESPEEDUP, CUIBattleLog.eLogColor.BUFF, "移動速度強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.MOVESPEEDDOWN, CUIBattleLog.eLogColor.DEBUFF, "移動速度弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SIGHT_UP, CUIBattleLog.eLogColor.BUFF, "視野強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SIGHT_DOWN, CUIBattleLog.eLogColor.DEBUFF, "視野弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.BLAST_BOOST_UP, CUIBattleLog.eLogColor.BUFF, "スキルゲージ強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.BLAST_BOOST_DOWN, CUIBattleLog.eLogColor.DEBUFF, "スキルゲージ弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.GAIN_BP_UP, CUIBattleLog.eLogColor.BUFF, "占拠力強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.GAIN_BP_DOWN, CUIBattleLog.eLogColor.DEBUFF, "占拠力弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.CONDITION_RECOVERY, CUIBattleLog.eLogColor.BUFF, "状態異常回復アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.BAFF_RELEASE, CUIBattleLog.eLogColor.DEBUFF, "バフ解除アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.WALK_SEAL, CUIBattleLog.eLogColor.DEBUFF, "移動封印アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.FIRE, CUIBattleLog.eLogColor.DEBUFF, "燃焼アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SPECIALBUFFRIST, CUIBattleLog.eLogColor.BUFF, "通常攻撃強化アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SPECIALBUFFRISTDOWN, CUIBattleLog.eLogColor.BUFF, "通常攻撃弱体アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.NONE, CUIBattleLog.eLogColor.SKILL, "なし"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.BLUNT, CUIBattleLog.eLogColor.SKILL, "打撃アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.SHARP, CUIBattleLog.eLogColor.SKILL, "斬撃アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.MAGIC, CUIBattleLog.eLogColor.SKILL, "魔法アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.FIRE, CUIBattleLog.eLogColor.SKILL, "射撃アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.SOUL, CUIBattleLog.eLogColor.SKILL, "ブレスアイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.UNIT, CUIBattleLog.eLogColor.SKILL, "全属性アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eBATTLEPOINT_CATEGORY.SUPPORT, CUIBattleLog.eLogColor.BP, "占拠Ptアイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eBATTLEPOINT_CATEGORY.BATTLE, CUIBattleLog.eLogColor.BP, "戦闘Ptアイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eBATTLEPOINT_CATEGORY.ORG_CREDIT, CUIBattleLog.eLogColor.BP, "支援Ptアイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eBATTLEPOINT_CATEGORY.OTHER, CUIBattleLog.eLogColor.BP, "その他Ptアイコン"),
        };

        /// <summary>
        /// One representative entry for each log colour, used to check that the colours show
        /// correctly.
        /// </summary>
        private static readonly CUIBattleLog.LogInfo[] AllColorLogInfos = {
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.BUFFRIST, CUIBattleLog.eLogColor.BUFF, "バフ色"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.DEBUFFRIST, CUIBattleLog.eLogColor.DEBUFF, "デバフ色"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.HPREGENE, CUIBattleLog.eLogColor.CURE, "回復色"), 
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.BLUNT, CUIBattleLog.eLogColor.SKILL, "スキル色"), 
            new CUIBattleLog.LogInfo(Common.Enum.eBATTLEPOINT_CATEGORY.SUPPORT, CUIBattleLog.eLogColor.BP, "BP色"),
        };
    }
}
