using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Sound;
using UnityEngine;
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
		/// A voice stopped by its cue name stops on the sheet of its letter group, where it plays.
		/// </summary>
		[Fact]
		public void VoiceStopsByItsName()
		{
			Sheets("Voi_I");

			CriAtomExPlayback voice = CSoundMan.Play("Voi_K0001");
			Assert.NotEqual(0u, voice.id);
			CSoundMan.Stop("Voi_K0001");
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
