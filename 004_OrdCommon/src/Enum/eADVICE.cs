using System;

namespace Ord.Common.Enum
{
	/// <summary>
	/// ロード時の豆知識
	/// </summary>
	public enum eADVICE
	{
		/// <summary>
		/// 豆知識その１
		/// </summary>
		ADVICE_01 = 0x01,
		/// <summary>
		/// 豆知識その２
		/// </summary>
		ADVICE_02 = 0x02,
		/// <summary>
		/// 豆知識その３
		/// </summary>
		ADVICE_03 = 0x03,
		/// <summary>
		/// 豆知識その４
		/// </summary>
		ADVICE_04 = 0x04,
		/// <summary>
		/// 豆知識その５
		/// </summary>
		ADVICE_05 = 0x05,
		/// <summary>
		/// 豆知識その６
		/// </summary>
		ADVICE_06 = 0x06,
		/// <summary>
		/// 豆知識その７
		/// </summary>
		ADVICE_07 = 0x07,
		/// <summary>
		/// 豆知識その８
		/// </summary>
		ADVICE_08 = 0x08,
		/// <summary>
		/// 豆知識その９
		/// </summary>
		ADVICE_09 = 0x09,
		/// <summary>
		/// 豆知識その１０
		/// </summary>
		ADVICE_10 = 0x0a,
		/// <summary>
		/// 豆知識その１１
		/// </summary>
		ADVICE_11 = 0x0b,
		/// <summary>
		/// 豆知識その１２
		/// </summary>
		ADVICE_12 = 0x0c,
		/// <summary>
		/// 豆知識その１３
		/// </summary>
		ADVICE_13 = 0x0d,
		/// <summary>
		/// 豆知識その１４
		/// </summary>
		ADVICE_14 = 0x0e,
		/// <summary>
		/// 豆知識その１５
		/// </summary>
		ADVICE_15 = 0x0f,
		/// <summary>
		/// 豆知識その１６
		/// </summary>
		ADVICE_16 = 0x10,

		/// <summary>
		/// The numbering stays contiguous: ADVICE_n equals n, for example ADVICE_17 = 0x11 = 17.
		/// </summary>
		ADVICE_17 = 0x11,
		ADVICE_18 = 0x12,
		ADVICE_19 = 0x13,
		ADVICE_20 = 0x14,
		ADVICE_21 = 0x15,
		ADVICE_22 = 0x16,
		ADVICE_23 = 0x17,
		ADVICE_24 = 0x18,
		ADVICE_25 = 0x19,
		ADVICE_26 = 0x1a,
		ADVICE_27 = 0x1b,
		ADVICE_28 = 0x1c,
		ADVICE_29 = 0x1d,
		ADVICE_30 = 0x1e,
		ADVICE_31 = 0x1f,
		ADVICE_32 = 0x20,
		ADVICE_33 = 0x21,
		ADVICE_34 = 0x22,
		ADVICE_35 = 0x23,
		ADVICE_36 = 0x24,
		ADVICE_37 = 0x25,
		ADVICE_38 = 0x26,
		ADVICE_39 = 0x27,
		ADVICE_40 = 0x28,
		ADVICE_41 = 0x29,
		ADVICE_42 = 0x2a,
		ADVICE_43 = 0x2b,
		ADVICE_44 = 0x2c,
		ADVICE_45 = 0x2d,
		ADVICE_46 = 0x2e,
		ADVICE_47 = 0x2f,
		ADVICE_48 = 0x30,
		ADVICE_49 = 0x31,
		ADVICE_50 = 0x32,
		ADVICE_51 = 0x33,
		ADVICE_52 = 0x34,
		ADVICE_53 = 0x35,

		/// <summary>
		/// One past the last tip, 0x36 = 54. The valid values are 1 to 53.
		/// </summary>
		MAX = ADVICE_53 + 1,
	}
}
