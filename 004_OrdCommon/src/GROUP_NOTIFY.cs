namespace Ord.Common
{
	/// <summary>
	/// グループ通知
	/// </summary>
	public enum GROUP_NOTIFY : byte
	{
		/// <summary>
		/// 作成成功
		/// </summary>
		GN_CREATE_SUCCESS = 0,

		/// <summary>
		/// 作成成功(制限つき)
		/// </summary>
		GN_CREATE_SUCCESS_LIMITED,

		/// <summary>
		/// 入室成功
		/// </summary>
		GN_ENTRY_SUCCESS,

		/// <summary>
		/// 入室成功(制限つき)
		/// </summary>
		GN_ENTRY_SUCCESS_LIMITED,

		/// <summary>
		/// メンバー更新
		/// </summary>
		GN_UPDATE_MENBER,

		/// <summary>
		/// 離脱
		/// </summary>
		GN_LEAVE_MENBER,

		/// <summary>
		/// グループは無くなる
		/// </summary>
		GN_DESTROY_GROUP,

		/// <summary>
		/// 鍵を渡す
		/// </summary>
		GN_GET_PASSWORD,

		/// <summary>
		/// チーム募集入室完了
		/// </summary>
		GN_TEAM_ENTRY,

		/// <summary>
		/// リーダーが複数登録されている
		/// </summary>
		GN_ERROR_LEADER_EXISTS,

		/// <summary>
		/// そもそも登録されている
		/// </summary>
		GN_ERROR_EXISTS,

		/// <summary>
		/// 満員
		/// </summary>
		GN_ERROR_OVER,

		/// <summary>
		/// 無い
		/// </summary>
		GN_ERROR_NOTFOUND,

		/// <summary>
		/// 不正
		/// </summary>
		GN_ERROR_PASS_LIMIT_OVER,

		/// <summary>
		/// 何か不正
		/// </summary>
		GN_ERROR,

		/// <summary>
		/// 未対応タイプ
		/// </summary>
		GN_ERROR_NOT_SUPPORT,

		/// <summary>
		/// チーム募集入室失敗
		/// </summary>
		GN_ERROR_TEAM_ENTRY,

		/// <summary>
		/// 未知
		/// </summary>
		GN_UNKNOWN,
		/// <summary>
		/// The client reads these notices too (group battle start and the reasons a group or its matching fails).
		/// </summary>
		BEGIN,
		NO_MAP,
		NO_NPC_LV,
		NO_MAX_USER,
		OVERLAP_MAP,
		OVERLAP_NPC_LV,
		OVERLAP_MAX_USER,
		FULL_MACHINERY,
		BAD_PLAYER,
		NOT_JOIN,
		TO_STARTED,
		EXPIRED,
		FROZEN,
		NOT_READY,
		TO_MATOUT,
		BATTLE_FORCED_DISSOLUTION,
		BATE_RETRY,
		FAILURE_GROUPID_NG,
		FAILURE_PASSWORD_NG,
		FAILURE_ALREADY_MATCHING,
		FAILURE_ALREADY_STARTED,
		FAILURE_UNAVAILABLE_EVENT,
		MATCHING_DISSOLUTION
	}
}
