/*
 * PlayMaker action that loads a scenario text file and stores its lines in the static DicText,
 * keyed by 1-based line number. The text comes from the asset-bundle quest data when that
 * dictionary has entries, and otherwise from Resources under Scenario/<language>/. DeleteFlag
 * instead drops the dictionary by setting it to null. Subclasses reuse InitDic, ReadCSV and
 * CreateDic in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("CSVの読み込み")]
    public class CActReadCSV : CActBase
    {
        public string filePath;
        public bool DeleteFlag = false;

        string langText = string.Empty;

        /// <summary>
        /// Shared by every instance; each load replaces the previous contents.
        /// </summary>
        public static Dictionary<int, string> DicText = null;

        protected void InitDic()
        {
            if (DicText != null)
            {
                DicText.Clear();
            }
            else
            {
                DicText = new Dictionary<int, string>();
            }
        }

        protected TextAsset ReadCSV(string path)
        {
            TextAsset csv;
            // Asset-bundle data is used whenever it has entries; null is returned if the path is
            // missing from it.
            if (CStartUp_AssetBundle.s_dicQuestData != null &&
                CStartUp_AssetBundle.s_dicQuestData.Count != 0)
            {
                CStartUp_AssetBundle.s_dicQuestData.TryGetValue(path, out csv);
            }
            else
            {
                // GetLang must run first because it fills langText for the path; for example,
                // English with path q01 gives Scenario/En/q01.
                GetLang();

                string filePath2 = "Scenario/" + langText + "/" + path;

                csv = Resources.Load(filePath2) as TextAsset;
            }
            return csv;
        }

        protected void CreateDic(TextAsset csv)
        {
            StringReader reader = new StringReader(csv.text);
            int i = 0;
            while (reader.Peek() > -1)
            {
                string line = reader.ReadLine();
                i++;
                // Keys start at 1, so the file's first line is DicText[1]; an empty file leaves
                // the dictionary empty.
                DicText.Add(i, line);
            }
        }

        public override void OnEnter()
        {
            if(DeleteFlag == true)
            {
                DicText = null;
                return;
            }

            InitDic();
            TextAsset csv = ReadCSV(filePath);
            CreateDic(csv);
        }

        public void GetLang()
        {
            // Japanese is the fallback for any other language value.
            langText = "Ja";
            switch (CLocalSaveData.m_SaveData.Other.UseLanguage)
            {
                case Ord.Client.eLANGUAGE.JAPANESE: langText = "Ja";break;
                case Ord.Client.eLANGUAGE.ENGLISH: langText = "En"; break;
                case Ord.Client.eLANGUAGE.CHINESE_TRADITIONAL: langText = "Zh-tw"; break;
                default: langText = "Ja"; break;
            }
        }
    }
}
