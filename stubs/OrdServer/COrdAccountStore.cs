// Stand-in for the game's servers: the accounts they keep (user, session and player data of each sign-in id).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Ord.Common;
using Ord.Common.PlayerData;

namespace Ord.Server
{
	/// <summary>
	/// Each sign-in id's user and its player data, in 004's own classes (PlayerDataSet in a PlayerDataManager).
	/// A sign-in id's first login makes its user from the data file; each login gives a new session key,
	/// which the player-data requests must carry.
	/// </summary>
	public class COrdAccountStore
	{
		/// <summary>The data file every new account starts from (shipped inside the client's assembly).</summary>
		public const string DATA_FILE = "OrdServerAccount.json";

		/// <summary>
		/// The first user id: user ids have four digits, so their player ids (Utility.UserId2PlayerId) have the
		/// eight characters the client's player search takes.
		/// </summary>
		public const int FIRST_USER_ID = 1001;

		private readonly Dictionary<string, int> m_dicUserID = new Dictionary<string, int>();
		private readonly Dictionary<int, string> m_dicSessionKey = new Dictionary<int, string>();

		/// <summary>Every user's player data, by user id.</summary>
		public PlayerDataManager<PlayerDataSet> PlayerData { get; } = new PlayerDataManager<PlayerDataSet>();

		/// <summary>
		/// Logs the sign-in id in: its user id, with its player data made from the data file on its first login.
		/// </summary>
		public int Login(string sGarnorexID, out string sSessionKey)
		{
			int iUserID;
			if (!m_dicUserID.TryGetValue(sGarnorexID, out iUserID))
			{
				iUserID = FIRST_USER_ID + m_dicUserID.Count;
				m_dicUserID[sGarnorexID] = iUserID;
				PlayerData.AddPlayerData(iUserID, CreatePlayerData(iUserID, sGarnorexID));
			}
			sSessionKey = Guid.NewGuid().ToString("N");
			m_dicSessionKey[iUserID] = sSessionKey;
			PlayerData.GetPlayerData(iUserID).UpdateLastLoginDate();
			return iUserID;
		}

		/// <summary>
		/// The player data of the user when the session key is its current one; otherwise null, with the
		/// result the client is answered.
		/// </summary>
		public PlayerDataSet Get(int iUserID, string sSessionKey, out eRETURN_CODE eResult)
		{
			string sKey;
			if (!m_dicSessionKey.TryGetValue(iUserID, out sKey))
			{
				eResult = eRETURN_CODE.ERROR_SESSION_KEY_NOT_EXIST;
				return null;
			}
			if (sKey != sSessionKey)
			{
				eResult = eRETURN_CODE.ERROR_SESSION_KEY_DIFFERENT;
				return null;
			}
			eResult = eRETURN_CODE.OK;
			return PlayerData.GetPlayerData(iUserID);
		}

		/// <summary>A new user's player data, from the data file.</summary>
		private static PlayerDataSet CreatePlayerData(int iUserID, string sGarnorexID)
		{
			COrdAccountData cFile;
			using (Stream cStream = typeof(COrdAccountStore).Assembly.GetManifestResourceStream(DATA_FILE))
			{
				cFile = JsonSerializer.Deserialize<COrdAccountData>(cStream, new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
			}

			PlayerDataSet cData = new COrdPlayerDataSet();
			cData.m_GarnorexId = sGarnorexID;
			cData.m_player = cFile.Player;
			cData.m_player.user_id = iUserID;
			cData.m_units = new PlayerDataTroopsOrganized();
			foreach (short iUnit in cFile.Units)
			{
				cData.m_units.AddUnit(iUnit, 0, 0, 0, 0, 0, DateTime.Now);
			}
			cData.m_troops = cFile.Troops;
			cData.m_quest = cFile.Quest;
			cData.m_item.SetData(cFile.Items);
			cData.m_unit_collection.SetData(cFile.Collection);
			cData.m_score.SetData(cFile.Score);
			cData.m_achievement.SetData(new PlayerDataAchievement { ary_mid = new int[0] });
			cData.m_nickname.SetData(new PlayerDataNickName { ary_mid = cFile.NickNames });
			cData.m_emotion.SetData(new PlayerDataEmotion { ary_mid = cFile.Emotions });
			cData.m_unitaura.SetData(new PlayerDataUnitAura { ary_mid = new int[0] });
			cData.m_item_box = cFile.ItemBox ?? cData.m_item_box;
			return cData;
		}
	}
}
