namespace Ord.Common
{
	/// <summary>
	/// Numbered from 0 in order; adding entries anywhere but the end shifts the commands after it.
	/// </summary>
	public enum eSV_STATUS_CHANGE
	{
		/// <summary>
		/// メンテナンス切り替え
		/// </summary>
		eSSC_MAINTENANCE_CTRL,

		/// <summary>
		/// マスターデータのリロード
		/// </summary>
		eSSC_RELOAD_DATABASE,

		/// <summary>
		/// 各サーバーConfigのリロード
		/// </summary>
		eSSC_RELOAD_CONFIG,

		/// <summary>
		/// 部屋数取得
		/// </summary>
		eSSC_GETINFO_ROOM_COUNT,

		/// <summary>
		/// 全プレイヤーのデータをDBに保存
		/// </summary>
		eSSC_WRITE_ALL_PLAYERDATA,

		/// <summary>
		/// DataBaseWriteThread内のタスク数
		/// </summary>
		eSSC_GETINFO_DBWP_TASK_COUNT,

		/// <summary>
		/// The event control commands take the values 6 to 9.
		/// </summary>
		eSSC_EVENT_CTRL_START,

		eSSC_EVENT_CTRL_STOP,

		eSSC_EVENT_CTRL_STATUS,

		eSSC_EVENT_ENTRY,

		/// <summary>
		/// セッション破棄
		/// </summary>
		eSSC_REMOVE_SESSION,

		/// <summary>
		/// ガチャマスタのリロード
		/// </summary>
		eSSC_RELOAD_GACHA,

		/// <summary>
		/// フィールドサーバーの強制リーブ
		/// </summary>
		eSSC_FIELD_SETTING_FORCE_LEAVE,

		/// <summary>
		/// 鯖管理者権限を追加する
		/// </summary>
		eSSC_OTHER_ADD_ADMIN_USER,

		/// <summary>
		/// アイテムボックスのリロード
		/// 予約
		/// </summary>
		eSSC_ITEMBOX_RESERVED,

		/// <summary>
		/// The function control and admin commands take the values 16 to 19.
		/// </summary>
		eSSC_FUNC_CTRL_LIST,

		eSSC_FUNC_CTRL_INVOKE,

		eSSC_FUNC_CTRL_REVOKE,

		eSSC_CTRL_ADMIN_USER,
	}
}
