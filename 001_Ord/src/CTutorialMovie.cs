/*
 * Plays a tutorial movie through a CRI Mana UI controller and shows timed subtitles in a UILabel.
 * coDownloadMovie caches the .usm file under persistent data if it is not already there, then
 * loads it, plays it and selects subtitle 0. Update does nothing until that coroutine sets
 * m_bPlayMovie. It then compares the player time with the current subtitle window, advances to the
 * next entry and restarts playback when the movie ends. Start launches the download only in Debug
 * mode.
 */
using UnityEngine;
using System.Collections;
using Ord.Client;
using CriMana;

public class CTutorialMovie : MonoBehaviour
{
    [System.Serializable]
    public struct CMovieSubtitleInfo
    {
        /// <summary>
        /// Start and End are in seconds and are scaled by 1000000 to match player time, so 2.5
        /// becomes 2500000.
        /// </summary>
        public float Start;
        public float End;
        public string Japanese;
        public string English;
        public string Chinese_Traditional;
    }

    public bool Debug;
    public eLANGUAGE language;
    public CMovieSubtitleInfo[] m_aryMovieSubTitle;

    /// <summary>
    /// Current subtitle window in player time units. A start of long.MaxValue means no subtitle is
    /// left.
    /// </summary>
    long m_longProcessStart;
    long m_longProcessEnd;

    int m_iMovieSubtitleProcess;

    public bool m_bPlayMovie;
    public bool bReset;
    public bool bPause;
    bool bOldPause;

    public CriManaMovieControllerForUI m_criManaMovieControllerForUI;
    public UILabel m_lMovieSubTitle;
    public UILabel m_lTime;

    // Use this for initialization
    void Start()
    {
		m_lMovieSubTitle.enabled = false;

        if (Debug)
        {
            StartCoroutine(coDownloadMovie());
        }
    }

    public void Play()
    {
        if (m_criManaMovieControllerForUI != null)
        {
            m_criManaMovieControllerForUI.Play();

            // Restarts subtitles at the first entry but does not set m_bPlayMovie, so Update stays
            // idle until coDownloadMovie sets it.
            SetMovieProcessInfo(0);
        }
    }

    public void Stop()
    {
        if (m_criManaMovieControllerForUI != null && m_criManaMovieControllerForUI.player.status != Player.Status.Stop)
        {
			m_criManaMovieControllerForUI.Stop();

			m_lMovieSubTitle.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bPlayMovie)
        {
            // While stopped, this return also skips reset, subtitle and pause handling.
            if (m_criManaMovieControllerForUI.player.status == Player.Status.Stop)
            {
				m_lMovieSubTitle.enabled = false;

                return;
            }

			// Player time divided by 1000000 gives seconds.
			m_lTime.text = (m_criManaMovieControllerForUI.player.GetTime() / (float)1000000).ToString();

            // A manual reset or the end of the movie restarts from the beginning with subtitle 0.
            // Clearing bReset makes a reset happen only once.
            if (bReset || m_criManaMovieControllerForUI.player.status == Player.Status.PlayEnd)
            {
                bReset = false;

                m_criManaMovieControllerForUI.Stop();
                m_criManaMovieControllerForUI.Play();

                SetMovieProcessInfo(0);
            }

            // The label shows only while time is strictly after Start. Once time passes End, the
            // next entry is loaded hidden and becomes visible on a later frame.
            if (m_criManaMovieControllerForUI.player.GetTime() > m_longProcessStart)
            {
				m_lMovieSubTitle.enabled = true;

                if (m_criManaMovieControllerForUI.player.GetTime() > m_longProcessEnd)
                {
                    SetMovieProcessInfo(m_iMovieSubtitleProcess + 1);
                }
            }
            else
            {
				m_lMovieSubTitle.enabled = false;
            }

            // Pause is sent to the controller only when the flag changes.
            if (bPause != bOldPause)
            {
                m_criManaMovieControllerForUI.Pause(bPause);
                bOldPause = bPause;
            }
        }
    }

    void SetMovieProcessInfo(int process)
    {
		m_lMovieSubTitle.enabled = false;

        // Past the last entry, the start becomes long.MaxValue, so the time check never succeeds
        // and the label stays hidden.
        if (process >= m_aryMovieSubTitle.Length)
        {
            m_longProcessStart = long.MaxValue;

            return;
        }

		m_iMovieSubtitleProcess = process;

        m_longProcessStart = (long)(m_aryMovieSubTitle[process].Start * 1000000);
        m_longProcessEnd = (long)(m_aryMovieSubTitle[process].End * 1000000);

        // In Debug mode the inspector language overwrites the saved language.
        if (Debug)
        {
            CLocalSaveData.m_SaveData.Other.UseLanguage = language;
        }

        // Other languages leave the previous text. "<br>" markers become line breaks.
        switch (CLocalSaveData.m_SaveData.Other.UseLanguage)
        {
            case eLANGUAGE.JAPANESE:
                m_lMovieSubTitle.text = m_aryMovieSubTitle[m_iMovieSubtitleProcess].Japanese.Replace("<br>", "\n");
                break;
            case eLANGUAGE.ENGLISH:
				m_lMovieSubTitle.text = m_aryMovieSubTitle[m_iMovieSubtitleProcess].English.Replace("<br>", "\n");
                break;
            case eLANGUAGE.CHINESE_TRADITIONAL:
				m_lMovieSubTitle.text = m_aryMovieSubTitle[m_iMovieSubtitleProcess].Chinese_Traditional.Replace("<br>", "\n");
                break;
        }
    }

    public bool m_bError;

    public IEnumerator coDownloadMovie()
    {
        m_bError = false;
        m_bPlayMovie = false;

        if (!System.IO.File.Exists(Application.persistentDataPath + "/GODGAMES_Tutorial.usm"))
        {
            using (WWW www = new WWW("https://movie-cdn.example/GODGAMES_Tutorial.usm"))
            {
                // The loop yields one frame at a time and publishes download progress through a
                // shared static until the download finishes or fails.
                while (!www.isDone && www.error == null)
                {
                    CStartUp_AssetBundle.s_fSubProgress = www.progress;
                    yield return null;
                }

                CStartUp_AssetBundle.s_fSubProgress = 0;

                if (www.error == null)
                {
                    byte[] file_buf = www.bytes;
                    string file_name = System.IO.Path.GetFileName("GODGAMES_Tutorial.usm");
                    string out_path = string.Format("{0}/{1}", Application.persistentDataPath, file_name);

                    System.IO.File.WriteAllBytes(out_path, file_buf);
                }
                else
                {
                    // After a failed download m_bPlayMovie stays false, so Update never drives
                    // playback.
                    m_bError = true;
                    yield break;
                }
            }
        }

        m_criManaMovieControllerForUI.player.SetFile(null, Application.persistentDataPath + "/GODGAMES_Tutorial.usm", Player.SetMode.New);

        m_criManaMovieControllerForUI.Play();

        SetMovieProcessInfo(0);

        m_bPlayMovie = true;
    }
}
