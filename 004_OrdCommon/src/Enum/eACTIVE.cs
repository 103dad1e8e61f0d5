using System;

namespace Ord.Common.Enum
{
	/// <summary>
	/// Activeの判定種類
	/// </summary>
	public enum eACTIVE
	{
		/// <summary>
		/// なし
		/// </summary>
		D = 0x01,
		/// <summary>
		/// タッチ？
		/// </summary>
		TOUCH,
		/// <summary>
		/// Implicit values follow TOUCH = 2, so MOVE = 3 and CONTACT = 4. Inserting an entry shifts
		/// every later value.
		/// </summary>
		MOVE,
		CONTACT,
		/// <summary>
		/// コンボ
		/// </summary>
		CHAIN,
		/// <summary>
		/// TOUCH_DELAY = 6 comes after CHAIN = 5.
		/// </summary>
		TOUCH_DELAY,
		TOUCH_OFF,
		FIND_ENEMY,
		DEFEAT_ENEMY,
		/// <summary>
		/// カウンター
		/// </summary>
		COUNTER,
		/// <summary>
		/// コンボ
		/// </summary>
		COMBO,
		/// <summary>
		/// 攻撃成功
		/// </summary>
		SUCCESS_ATTACK,
		/// <summary>
		/// SELF_HIT_ATTACK = 13 comes after SUCCESS_ATTACK = 12.
		/// </summary>
		SELF_HIT_ATTACK,
		START_TOWER_CAPTURE,
		CAPTURED_TOWER,
		DEFEAT_SELF,
		MOVE_BIT,
		/// <summary>
		/// ?
		/// </summary>
		STOP,
		/// <summary>
		/// 指定HPを割ったら
		/// </summary>
		LESS_HP,
		/// <summary>
		/// STOP_MOVE = 20 comes after LESS_HP = 19.
		/// </summary>
		STOP_MOVE,
		SET_UNIT_SLOT,
		/// <summary>
		/// 召喚？
		/// </summary>
		SUMMON,
		SKILL_EFFECT_AUTO,
		DEFEAT_SQUAD_UNIT,
		/// <summary>
		/// 条件満たした時
		/// </summary>
		STATIONARY_SKILL_AUTO,
		/// <summary>
		/// REACTION_TAGET_SKILL = 27 and COUNTER_TAGET_SKILL = 28.
		/// </summary>
		REACTION_TAGET_SKILL,
		COUNTER_TAGET_SKILL,

		/// <summary>
		/// One past the last trigger; here MAX = 29.
		/// </summary>
		CHAOS,
		MAX,
	}
}
