using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Ord.Client;
using Ord.Client.Network;
using Ord.Common.PlayerData;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The settings the client keeps on the device (BinaryFormatter files in the save folder).
	/// </summary>
	public class ClientLocalSaveTests
	{
		/// <summary>
		/// A file that holds something else (here another section's data) gives the section its
		/// defaults instead of failing the start.
		/// </summary>
		[Fact]
		public void UnreadableOptionsFileGivesTheDefaults()
		{
			CLocalSaveData.m_SaveData.Option.BGMVolume = 0.25f;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OPTION);
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);
			File.Copy(ClientScene.SaveFolder + "/Other", ClientScene.SaveFolder + "/Option", true);

			CLocalSaveData.Load(CLocalSaveData.eDATATYPE.OPTION);
			Assert.Equal(1.0f, CLocalSaveData.m_SaveData.Option.BGMVolume);
			Assert.True(CLocalSaveData.m_SaveData.Option.FirstStart);
		}

		/// <summary>
		/// The full reset (a beginner's tutorial is played again) writes every section anew: the
		/// my-page counts read back after it are the defaults, not the ones saved before.
		/// </summary>
		[Fact]
		public void ResetSaveDataReadsBackTheDefaults()
		{
			CLocalSaveData.m_SaveData.MyPage.ViewdFaceIconNum = 3;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.MYPAGE);

			CLocalSaveData.SaveDataReset();
			CLocalSaveData.Load(CLocalSaveData.eDATATYPE.MYPAGE);
			Assert.Equal(-1, CLocalSaveData.m_SaveData.MyPage.ViewdFaceIconNum);
		}

		/// <summary>
		/// A saved replay reads back with its frames and members; a file holding another class is refused
		/// before that class is built.
		/// </summary>
		[Fact]
		public void ReplayReadsBackAndAnotherClassIsNotBuilt()
		{
			var cMember = new PlayerDataBattleMember { playerName = "A", aryPotential = new[] { new short[] { 1 } } };
			var cReplay = new CReplayData { m_fieldRandomSeed = 7, m_dtFC = new Dictionary<int, COneFC> { { 0, new COneFC(0) } },
				m_dictBattleMember = new Dictionary<string, PlayerDataBattleMember> { { "0", cMember } } };
			Assert.True(CLocalSave.Save("Replay/replay_test.dat", cReplay));
			Assert.True(CLocalSave.Load("Replay/replay_test.dat", out cReplay));
			Assert.Equal(7, cReplay.m_fieldRandomSeed);
			Assert.Equal(30, cReplay.m_dtFC[0].m_dtParties.Count);
			Assert.Equal("A", cReplay.m_dictBattleMember["0"].playerName);

			Assert.True(CLocalSave.Save("Replay/replay_other.dat", new BuiltMark()));
			Assert.False(CLocalSave.Load("Replay/replay_other.dat", out cReplay));
			Assert.Equal(0, BuiltMark.s_iBuilt);
		}

		/// <summary>A class that counts the copies read back.</summary>
		[Serializable]
		public class BuiltMark
		{
			public static int s_iBuilt;

			[OnDeserializing]
			private void OnDeserializing(StreamingContext context) { s_iBuilt++; }
		}
	}
}
