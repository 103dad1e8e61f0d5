using System;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Runtime.CompilerServices;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Sound;
using Ord.Component;
using Ord.Component.GameSystem;
using Ord.Server;
using UnityEngine;

namespace Ord.Tests
{
	/// <summary>
	/// The few objects a client test needs, made as a scene makes them: inactive, components added and
	/// set, then activated so that their Awake sees the set fields.
	/// </summary>
	public static class ClientScene
	{
		/// <summary>
		/// The save folder of this test run.
		/// </summary>
		public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "OrdTests", Environment.ProcessId.ToString());

		/// <summary>
		/// Sets the save folder before any test runs; the local save data keeps the folder it is first
		/// made with, so it is made here.
		/// </summary>
		[ModuleInitializer]
		internal static void SetSaveFolder()
		{
			Application.persistentDataPath = SaveFolder;
			AppDomain.CurrentDomain.ProcessExit += (o, e) => { try { Directory.Delete(SaveFolder, true); } catch (IOException) { } };
			RuntimeHelpers.RunClassConstructor(typeof(CLocalSaveData).TypeHandle);
		}

		/// <summary>
		/// Destroys what the last test made; the next singletons that guard against a second copy may wake.
		/// </summary>
		public static void Reset()
		{
			// A battle an earlier start left open (it stopped in its field) is left as the game server's field
			// leave does: the player's data and game parameters, the field, the offline field's driver.
			int iUserID = CCLConnect.Listener?.PlayerData?.user_id ?? 0;
			if (ServerData.Instance.m_GameParamMgr.TryGetFieldNo(iUserID, out int iFieldNo))
			{
				ServerData.Instance.RemoveUserData(iUserID);
				FieldCtrl.Instance.RemoveOfflienField(iFieldNo);
			}
			Type tOfflineField = typeof(CCLConnect).Assembly.GetType("Ord.Client.Network.COfflineField");
			if ((UnityEngine.Object)tOfflineField.GetProperty("Instance").GetValue(null) != null)
				tOfflineField.GetMethod("DestroyObject").Invoke(null, null);
			// The servers make each account anew from their data file: what a test changed stays out of the next.
			typeof(COrdServer).GetField("s_cInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			FrameLoop.Reset();
			CCLConnect.m_bSemaphore = false;
			CInAppPurchaseing.m_bSemaphore = false;
			CGarnorexIDAuthentication.m_bSemaphore = false;
			CFacebookAccess.m_bSemaphore = false;
			// The sound manager reads the cue sheets again on its next use.
			CSoundMan.s_dtACB = null;
			// A new process has no console commands: the next scene's settings register theirs.
			((IDictionary)typeof(ConCommand).GetField("s_dtCommand", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			typeof(CDebugParam).GetField("s_bConsoleCommand", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			// Nor does the home town's music play.
			typeof(CHomeTown).GetField("s_cPlayback", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new CriAtomExPlayback());
		}

		public static T Make<T>(Action<T> setup = null) where T : UnityEngine.Component
		{
			var obj = new GameObject(typeof(T).Name);
			obj.SetActive(false);
			T comp = obj.AddComponent<T>();
			setup?.Invoke(comp);
			obj.SetActive(true);
			return comp;
		}

		/// <summary>
		/// The debug settings (addresses at this machine, no sound read) and the started connection
		/// (its listeners are made in Start).
		/// </summary>
		public static CCLConnect Connection()
		{
			Make<CDebugParam>(d => { d.AccessPoint = eACCESSPOINT.LOCAL; d.NoSound = true; });
			CCLConnect connect = Make<CCLConnect>();
			FrameLoop.Step();
			return connect;
		}

		/// <summary>
		/// The menu manager without its start (no first section is booted), in the given battle mode.
		/// </summary>
		public static CMenuMan Menu(eBATTLEMODE mode)
		{
			return Make<CMenuMan>(m => { m.enabled = false; m.BattleMode = mode; });
		}

		/// <summary>
		/// Runs frames until the condition holds; false if it never did.
		/// </summary>
		public static bool RunUntil(Func<bool> done, int maxFrames = 1000)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
				FrameLoop.Step();
			return done();
		}
	}
}
