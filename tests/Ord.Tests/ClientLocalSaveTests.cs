using System.IO;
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
	}
}
