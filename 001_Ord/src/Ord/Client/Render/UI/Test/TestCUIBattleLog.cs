/*
 * Holds two static tables of battle-log entries. Each entry pairs a key from condition icons,
 * elements or battle-point categories with a log color and a Japanese label. The first table runs
 * through the condition icons, then the elements, then the point categories; the second holds one
 * sample per color. Both are static readonly, so each is built once for the type and the array
 * reference can't be reassigned, though its elements can still be replaced.
 */
namespace Ord.Client.Render.UI.Test
{
    using Common = Ord.Common;
    using UnityEngine;

    /// <summary>
    /// Declares no instance state and no Unity callbacks; all of its content is the two static
    /// arrays.
    /// </summary>
    public class TestCUIBattleLog : MonoBehaviour
    {
        /// <summary>
        /// The entries use three enum types as keys, so LogInfo must have a constructor that
        /// accepts each of them. Here the color follows the kind of key: condition icons use BUFF,
        /// DEBUFF or CURE, with CURE only for HP_REGE; every element uses SKILL; and every point
        /// category uses BP. The element group begins with eELEMENT.NONE.
        /// </summary>
        private static readonly CUIBattleLog.LogInfo[] AllIconLogInfos = {
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.BUFF_ICON_CONDITION, CUIBattleLog.eLogColor.BUFF, "強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.DEBUFF_ICON_CONDITION, CUIBattleLog.eLogColor.DEBUFF, "弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.DAMAGE_OVER_TIME_ICON_CONDITION, CUIBattleLog.eLogColor.DEBUFF, "毒アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.NONPLAY_SKILL_ICON_CONDITION, CUIBattleLog.eLogColor.DEBUFF, "スキル封印アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.CROWD_CONTROL_ICON_CONDITION, CUIBattleLog.eLogColor.DEBUFF, "制御（スタン）アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.HP_REGE, CUIBattleLog.eLogColor.CURE, "HPリジェネアイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SEAL_NORMAL_ATTACK, CUIBattleLog.eLogColor.DEBUFF, "通常攻撃封印アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.N_DEF_BUFF, CUIBattleLog.eLogColor.BUFF, "防御強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.N_DEF_DEBUFF, CUIBattleLog.eLogColor.DEBUFF, "防御弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.S_EF_BUFF, CUIBattleLog.eLogColor.BUFF, "スキル効果強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.S_EF_DEBUFF, CUIBattleLog.eLogColor.DEBUFF, "スキル効果弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.S_DEF_BUFF, CUIBattleLog.eLogColor.BUFF, "スキル防御強化アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.S_DEF_DEBUFF, CUIBattleLog.eLogColor.DEBUFF, "スキル防御弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.MS_BUFF, CUIBattleLog.eLogColor.BUFF, "移動速度強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.MS_DEBUFF, CUIBattleLog.eLogColor.DEBUFF, "移動速度弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.V_BUFF, CUIBattleLog.eLogColor.BUFF, "視野強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.V_DEBUFF, CUIBattleLog.eLogColor.DEBUFF, "視野弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.S_GAGUE_BUFF, CUIBattleLog.eLogColor.BUFF, "スキルゲージ強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.S_GAGUE_DEBUFF, CUIBattleLog.eLogColor.DEBUFF, "スキルゲージ弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.CAP_BUFF, CUIBattleLog.eLogColor.BUFF, "占拠力強化アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.CAP_DEBUFF, CUIBattleLog.eLogColor.DEBUFF, "占拠力弱体アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.DEBUFF_CLEAN, CUIBattleLog.eLogColor.BUFF, "状態異常回復アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.BUFF_CLEAN, CUIBattleLog.eLogColor.DEBUFF, "バフ解除アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.SEAL_M, CUIBattleLog.eLogColor.DEBUFF, "移動封印アイコン"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.FIRE, CUIBattleLog.eLogColor.DEBUFF, "燃焼アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.N_ATK_BUFF, CUIBattleLog.eLogColor.BUFF, "通常攻撃強化アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.NATK_DEBUFF, CUIBattleLog.eLogColor.BUFF, "通常攻撃弱体アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.NONE, CUIBattleLog.eLogColor.SKILL, "なし"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.BLOW, CUIBattleLog.eLogColor.SKILL, "打撃アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.SLASH, CUIBattleLog.eLogColor.SKILL, "斬撃アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.MAGIC, CUIBattleLog.eLogColor.SKILL, "魔法アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.SHOT, CUIBattleLog.eLogColor.SKILL, "射撃アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.BREATH, CUIBattleLog.eLogColor.SKILL, "ブレスアイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.ALL_ELEMENTS, CUIBattleLog.eLogColor.SKILL, "全属性アイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eBATTLEPOINT_CATEGORY.SUPPORT_POINT, CUIBattleLog.eLogColor.BP, "占拠Ptアイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eBATTLEPOINT_CATEGORY.BATTLE_POINT, CUIBattleLog.eLogColor.BP, "戦闘Ptアイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eBATTLEPOINT_CATEGORY.SUPPORT_POINT, CUIBattleLog.eLogColor.BP, "支援Ptアイコン"),
            new CUIBattleLog.LogInfo(Common.Enum.eBATTLEPOINT_CATEGORY.ETC_POINT, CUIBattleLog.eLogColor.BP, "その他Ptアイコン"),
        };

        /// <summary>
        /// Has one entry for each color used in the first table, in the order BUFF, DEBUFF, CURE,
        /// SKILL, BP. Each key also appears in the first table with the same color, and each label
        /// names the color rather than the icon.
        /// </summary>
        private static readonly CUIBattleLog.LogInfo[] AllColorLogInfos = {
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.BUFF_ICON_CONDITION, CUIBattleLog.eLogColor.BUFF, "バフ色"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.DEBUFF_ICON_CONDITION, CUIBattleLog.eLogColor.DEBUFF, "デバフ色"), 
            new CUIBattleLog.LogInfo(Common.Enum.eCONDITION_ICON.HP_REGE, CUIBattleLog.eLogColor.CURE, "回復色"), 
            new CUIBattleLog.LogInfo(Common.Enum.eELEMENT.BLOW, CUIBattleLog.eLogColor.SKILL, "スキル色"), 
            new CUIBattleLog.LogInfo(Common.Enum.eBATTLEPOINT_CATEGORY.SUPPORT_POINT, CUIBattleLog.eLogColor.BP, "BP色"),
        };
    }
}
