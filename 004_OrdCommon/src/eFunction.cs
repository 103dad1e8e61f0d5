namespace Ord.Common
{
	/// <summary>
	/// メニュー制御フラグ
	/// </summary>
	public enum eFunction
	{
		/// <summary>
		/// ?
		/// </summary>
		NONE = 0,
		/// <summary>
		/// 自分のプロフィール
		/// </summary>
		MYPROF = 0x01 << 0,
		/// <summary>
		/// ボックス
		/// </summary>
		ITEMBOX = 0x01 << 1,
		/// <summary>
		/// ガチャ
		/// </summary>
		GACHA = 0x01 << 2,
		/// <summary>
		/// ショップ
		/// </summary>
		SHOP = 0x01 << 3,
		/// <summary>
		/// のびしろ交換所
		/// </summary>
		IZUMI = 0x01 << 4,
		/// <summary>
		/// エナジーボトルのエナジーGET
		/// </summary>
		ETANK = 0x01 << 5,
		/// <summary>
		/// 図鑑
		/// </summary>
		LIB = 0x01 << 6,
		/// <summary>
		/// ゲート
		/// </summary>
		GATE = 0x01 << 7,
		/// <summary>
		/// 戦場の証
		/// </summary>
		GATE_WB = 0x01 << 8,
		/// <summary>
		/// イベントクエスト
		/// </summary>
		GATE_STORY = 0x01 << 9,
		/// <summary>
		/// 協力プレイ
		/// </summary>
		GATE_GROUP = 0x01 << 10,
		/// <summary>
		/// 宝の地図
		/// </summary>
		GATE_EVENT = 0x01 << 11,
		/// <summary>
		/// デッキ
		/// </summary>
		DECK = 0x01 << 12,
		/// <summary>
		/// 祭壇
		/// </summary>
		ALTAR = 0x01 << 13,
		/// <summary>
		/// 祭壇強化
		/// </summary>
		ALTAR_CRAFT = 0x01 << 14,
		/// <summary>
		/// 神殿
		/// </summary>
		ALTAR_GROW = 0x01 << 15,
		/// <summary>
		/// 分解
		/// </summary>
		ALTAR_DISASM = 0x01 << 16,
		/// <summary>
		/// マイハンター
		/// </summary>
		RIVAL = 0x01 << 17,
		/// <summary>
		/// フェイスブック
		/// </summary>
		FBSUPPORT = 0x01 << 18,
		/// <summary>
		/// スコアランク戦
		/// </summary>
		SCORE = 0x01 << 19,
		/// <summary>
		/// ドラゴンランク
		/// </summary>
		DRANK = 0x01 << 20,
		/// <summary>
		/// スコアランク
		/// </summary>
		SRANK = 0x01 << 21,

		/// <summary>
		/// One past the highest flag (bit 22). The full mask of all flags is MAX - 1 = 0x3FFFFF.
		/// </summary>
		MAX = 0x01 << 22,
	}
}
