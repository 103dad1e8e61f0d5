/*
 * Shared lookup tables and conversions: the team opposites and names are built once when the type
 * initializes, the per-seat tap bits come with their combined mask, and helpers turn party and
 * user numbers into strings and back. A user ID is the player type as a number, an underscore,
 * then the user number. UserID_StoI, GetPlayerType, IsGhost and IsPlayer all parse that one format
 * and fall back to a default when the text does not fit.
 */
using Ord.Common;

namespace Ord.Client
{
	/// <summary>
	/// 共通定義：ユーザID・パーティIDの文字列化、チーム表、タップビット、レイヤー
	/// </summary>
	public static class CDef
	{
		/// <summary>レイヤー番号</summary>
		public enum eLAYER
		{
			/// <summary>UIのレイキャスト用(UnityのUIレイヤー)</summary>
			RAYMASK_UI = 5,
		}

		/// <summary>接続先名(eACCESSPOINT順)</summary>
		public static readonly string[] PS_ACCESSPOINT = { "RELEASE", "STAGING", "VPS", "LAN", "LOCAL" };

		/// <summary>対戦相手のチーム(添字はチーム番号、東西以外はそのまま)</summary>
		public static readonly eTEAMID[] OPPOSITETEAM = MakeOppositeTeam();

		/// <summary>チーム名(添字はチーム番号)</summary>
		public static readonly string[] TEAMSTRINGS = MakeTeamStrings();

		/// <summary>ユニット席ごとの召喚タップビット</summary>
		public static readonly eTAPSTATEBIT[] UNITSUMMONBIT = {
			eTAPSTATEBIT.TAP_SUMMON_UNIT0, eTAPSTATEBIT.TAP_SUMMON_UNIT1, eTAPSTATEBIT.TAP_SUMMON_UNIT2, eTAPSTATEBIT.TAP_SUMMON_UNIT3 };
		/// <summary>ユニット席ごとのスキルタップビット</summary>
		public static readonly eTAPSTATEBIT[] UNITSKILLBIT = {
			eTAPSTATEBIT.TAP_SKILL_UNIT0, eTAPSTATEBIT.TAP_SKILL_UNIT1, eTAPSTATEBIT.TAP_SKILL_UNIT2, eTAPSTATEBIT.TAP_SKILL_UNIT3 };
		/// <summary>ユニット席ごとの自滅タップビット</summary>
		public static readonly eTAPSTATEBIT[] UNITSELFDEFEATBIT = {
			eTAPSTATEBIT.TAP_SELFDEFEAT_UNIT0, eTAPSTATEBIT.TAP_SELFDEFEAT_UNIT1, eTAPSTATEBIT.TAP_SELFDEFEAT_UNIT2, eTAPSTATEBIT.TAP_SELFDEFEAT_UNIT3 };

		/// <summary>一度だけ届けるタップ(召喚・スキル・自滅)のビット</summary>
		public const uint TAPSTATE_MASK =
			(uint)( eTAPSTATEBIT.TAP_SUMMON_UNIT0 | eTAPSTATEBIT.TAP_SUMMON_UNIT1 | eTAPSTATEBIT.TAP_SUMMON_UNIT2 | eTAPSTATEBIT.TAP_SUMMON_UNIT3
				  | eTAPSTATEBIT.TAP_SKILL_UNIT0 | eTAPSTATEBIT.TAP_SKILL_UNIT1 | eTAPSTATEBIT.TAP_SKILL_UNIT2 | eTAPSTATEBIT.TAP_SKILL_UNIT3
				  | eTAPSTATEBIT.TAP_SELFDEFEAT_UNIT0 | eTAPSTATEBIT.TAP_SELFDEFEAT_UNIT1 | eTAPSTATEBIT.TAP_SELFDEFEAT_UNIT2 | eTAPSTATEBIT.TAP_SELFDEFEAT_UNIT3 );

		/// <summary>1ggmあたりのメートル</summary>
		private const double METER_PER_GGM = 1.0;

		/// <summary>ユーザID文字列の種別と番号の区切り</summary>
		private const char USERID_SEPARATOR = '_';

		private static eTEAMID[] MakeOppositeTeam()
		{
			// The array is sized MAX + 1 so that index eTEAMID.MAX itself is valid; every entry
			// starts as its own team, and only east and west are then swapped.
			eTEAMID[] aeTeam = new eTEAMID[(int)eTEAMID.MAX + 1];
			for( int i = 0; i < aeTeam.Length; i++ )
			{
				aeTeam[i] = (eTEAMID)i;
			}
			aeTeam[(int)eTEAMID.EAST_TEAM] = eTEAMID.WEST_TEAM;
			aeTeam[(int)eTEAMID.WEST_TEAM] = eTEAMID.EAST_TEAM;
			return aeTeam;
		}

		private static string[] MakeTeamStrings()
		{
			string[] asName = new string[(int)eTEAMID.MAX + 1];
			for( int i = 0; i < asName.Length; i++ )
			{
				// Enum ToString gives the member name, or the number's digits when no member has
				// that value.
				asName[i] = ((eTEAMID)i).ToString();
			}
			return asName;
		}

		/// <summary>パーティ番号 → パーティID</summary>
		public static string PartyID_ItoS( int iPartyID )
		{
			return iPartyID.ToString();
		}

		/// <summary>パーティID → パーティ番号(変換できなければ -1)</summary>
		public static int PartyID_StoI( string sPartyID )
		{
			int iPartyID;
			// A null ID is caught before TryParse; any text that int.TryParse rejects, such as ""
			// or "p1", yields -1, and so does the text "-1" itself.
			if( sPartyID == null || !int.TryParse( sPartyID, out iPartyID ) )
			{
				return -1;
			}
			return iPartyID;
		}

		/// <summary>ユーザ番号と種別 → ユーザID("種別_番号")</summary>
		public static string UserID_ItoS( int iUserID, ePLAYERTYPE eType )
		{
			// For example, user 42 with a type whose value is 3 gives "3_42".
			return ((int)eType).ToString() + USERID_SEPARATOR + iUserID.ToString();
		}

		/// <summary>ユーザID → ユーザ番号(変換できなければ 0)</summary>
		public static int UserID_StoI( string sUserID )
		{
			int iUserID;
			// IndexOf finds the first underscore, so everything after it must parse: "3_42" gives
			// 42, while "3_4_2" leaves "4_2" and falls back to 0. A null ID gives -1 here, and the
			// || stops before Substring is called.
			int iSep = ( sUserID == null ) ? -1 : sUserID.IndexOf( USERID_SEPARATOR );
			if( iSep < 0 || !int.TryParse( sUserID.Substring( iSep + 1 ), out iUserID ) )
			{
				return 0;
			}
			return iUserID;
		}

		/// <summary>ユーザIDの種別(変換できなければ 0)</summary>
		public static ePLAYERTYPE GetPlayerType( string sUserID )
		{
			int iType;
			int iSep = ( sUserID == null ) ? -1 : sUserID.IndexOf( USERID_SEPARATOR );
			// Only the text before the first underscore is parsed: "3_42" gives type 3, while
			// "_42" parses an empty string and gives 0.
			if( iSep < 0 || !int.TryParse( sUserID.Substring( 0, iSep ), out iType ) )
			{
				return (ePLAYERTYPE)0;
			}
			return (ePLAYERTYPE)iType;
		}

		/// <summary>ゴースト(プレイヤーの代わりに動くもの)か</summary>
		public static bool IsGhost( string sUserID )
		{
			ePLAYERTYPE eType = GetPlayerType( sUserID );
			return eType == ePLAYERTYPE.MEMBER_GHOST_NOACHIEVEMENT || eType == ePLAYERTYPE.MEMBER_GHOST_DUMMY
				|| eType == ePLAYERTYPE.READY_TO_GO_GHOST || eType == ePLAYERTYPE.MYGHOST;
		}

		/// <summary>プレイヤー(人)か</summary>
		public static bool IsPlayer( string sUserID )
		{
			return GetPlayerType( sUserID ) == ePLAYERTYPE.HUMAN_PLAYER;
		}

		/// <summary>メートル → ggm</summary>
		public static double MtoGGM( double dMeter )
		{
			// METER_PER_GGM is 1.0, so the result equals the input: 2.5 m gives 2.5 ggm.
			return dMeter / METER_PER_GGM;
		}
	}
}
