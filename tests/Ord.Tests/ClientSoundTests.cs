using System;
using System.IO;
using System.Reflection;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Sound;
using OrdHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// Sound: the cue sheets the start registers, read by the sound manager, which plays a cue on the
	/// sheet of its group.
	/// </summary>
	public class ClientSoundTests
	{
		/// <summary>
		/// The main scene registers the sound files of the download (which needs a game server, so they
		/// are listed here as it lists them); the title sets the saved volumes and plays its music.
		/// </summary>
		[Fact]
		public void TitlePlaysItsMusicOnTheDownloadedSheet()
		{
			ClientScene.Reset();
			CLocalSaveData.m_SaveData.Option.BGMVolume = 0.5f;
			CLocalSaveData.m_SaveData.Option.SEVolume = 0.25f;
			CLocalSaveData.m_SaveData.Option.VoiceVolume = 0.75f;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OPTION);
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.JAPANESE;
			COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
			// File -> cue sheet.
			foreach (string sheet in new[] { "BGM_title_01", "Jin_", "SE_c", "Amb_", "Voi_A" })
				CStartUp_AssetBundle.Instance.dicUseSound.Add("Cue_" + sheet + ".acb", sheet);
			CStartUp_AssetBundle.Instance.dicUseSound.Add("Ord.acf", "Ord");
			SceneManager.LoadSceneAsync(COrdHost.MAINSCENE);
			FrameLoop.RunFrames(120);

			Assert.Equal(new[] { "BGM_title_01", "Jin_", "SE_c", "Amb_", "Voi_A" }, CSoundMan.s_dtACB.Keys);
			// Jingles take the music's volume, ambient sounds the effects'.
			Assert.Equal(new[] { 0.5f, 0.5f, 0.25f, 0.25f, 0.75f }, Array.ConvertAll(new[] { "BGM_title_01", "Jin_", "SE_c", "Amb_", "Voi_A" }, s => CSoundMan.s_dtACB[s].m_fVolume));
			var music = (CriAtomExPlayback)typeof(CTitle).GetField("s_cPlayback", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.NotEqual(0u, music.id);

			CTitle.TitleBGMOff();
			Assert.Equal(CriAtomExPlayback.Status.Removed, music.GetStatus());
		}

		/// <summary>
		/// The debug settings (sound on) and the sound component with these cue sheets, as the start
		/// registers them.
		/// </summary>
		static CDebugParam Sheets(params string[] sheets)
		{
			ClientScene.Reset();
			CDebugParam debug = ClientScene.Make<CDebugParam>();
			ClientScene.Make<CriAtom>();
			foreach (string sheet in sheets)
				CriAtom.AddCueSheet(sheet, sheet + ".acb", null, null);
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.JAPANESE;
			CSoundSuppress.SetSuppress(string.Empty);
			return debug;
		}

		/// <summary>
		/// A music cue plays on the sheet of its own name, other cues on the sheet of their first four
		/// letters, voices on the sheet of their letter group; music is stopped by name, others by playback.
		/// </summary>
		[Fact]
		public void CuesPlayOnTheSheetOfTheirGroup()
		{
			Sheets("BGM_title_01", "BGM_town_01", "SE_c", "Voi_I");

			CriAtomExPlayback title = CSoundMan.Play("BGM_title_01");
			CriAtomExPlayback town = CSoundMan.Play("BGM_town_01");
			CriAtomExPlayback se = CSoundMan.Play("SE_c_0002");
			CriAtomExPlayback voice = CSoundMan.Play("Voi_K0001");
			Assert.All(new[] { title, town, se, voice }, p => Assert.NotEqual(0u, p.id));
			Assert.Equal(0u, CSoundMan.Play("BGM_battle_01").id);
			Assert.Equal(0u, CSoundMan.Play("Voi_B0001").id);

			CSoundMan.Stop("BGM_title_01");
			Assert.Equal(CriAtomExPlayback.Status.Removed, title.GetStatus());
			CSoundMan.Stop(se);
			Assert.Equal(CriAtomExPlayback.Status.Removed, se.GetStatus());
			CSoundMan.AllStop();
			Assert.Equal(CriAtomExPlayback.Status.Removed, voice.GetStatus());
		}

		/// <summary>
		/// Nothing plays for a group the debug settings turn off, for a cue on the suppression list, or
		/// for a voice when the language is not Japanese.
		/// </summary>
		[Fact]
		public void SilencedCuesDoNotPlay()
		{
			CDebugParam debug = Sheets("BGM_town_01", "SE_c", "Voi_I");

			debug.NoBGM = true;
			Assert.Equal(0u, CSoundMan.Play("BGM_town_01").id);
			Assert.NotEqual(0u, CSoundMan.Play("SE_c_0002").id);
			debug.NoBGM = false;
			debug.NoSE = true;
			Assert.Equal(0u, CSoundMan.Play("SE_c_0002").id);
			debug.NoSE = false;

			CSoundSuppress.SetSuppress("se_c_0002 BGM_Town");
			Assert.Equal(0u, CSoundMan.Play("SE_c_0002").id);
			Assert.Equal(0u, CSoundMan.Play("BGM_town_01").id);
			Assert.NotEqual(0u, CSoundMan.Play("SE_c_0003").id);
			CSoundSuppress.SetSuppress(string.Empty);

			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.ENGLISH;
			Assert.Equal(0u, CSoundMan.Play("Voi_K0001").id);
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.JAPANESE;
			Assert.NotEqual(0u, CSoundMan.Play("Voi_K0001").id);
		}
	}
}
