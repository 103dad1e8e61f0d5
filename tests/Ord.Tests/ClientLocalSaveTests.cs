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
	}
}
