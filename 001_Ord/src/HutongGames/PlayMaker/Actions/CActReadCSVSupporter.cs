/*
 * PlayMaker action that loads a per-player variant of a scenario file by appending an underscore
 * and the player's FaceIcon to the path; for example, intro with icon 3 reads intro_3. When that
 * variant gives null, it falls back to the base filePath, sharing DicText and the loading steps of
 * CActReadCSV.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using Ord.Client.Menu;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("CSVの読み込み")]
    public class CActReadCSVSupporter : CActReadCSV
    {
        public override void OnEnter()
        {
            CLogMan.Log("CActReadCSVSupporter");
            if (DeleteFlag == true)
            {
                CActReadCSV.DicText = null;
                return;
            }

            // The player profile is built from the listener's current player data packet to read
            // FaceIcon.
            Ord.Client.PlayerData.CProfileDetail PlayerData = new Ord.Client.PlayerData.CProfileDetail();
            PlayerData.SetPacket(CCLConnect.Listener.PlayerData);

            string data_name = this.filePath + "_" + PlayerData.FaceIcon.ToString();

            CLogMan.Log(data_name);

            InitDic();
            TextAsset csv = ReadCSV(data_name);
            // A variant missing from the bundle data or the Resources gives null.
            if (csv == null)
            {
                CLogMan.Log("CSV null:" + data_name);
                csv = ReadCSV(filePath);
            }
            CreateDic(csv);
        }
    }
}
