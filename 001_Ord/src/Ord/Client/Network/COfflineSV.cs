/*
 * Sets up offline play: sends Log output to the Unity console, creates the CHandlerManager exposed
 * as RequestHandler, and initializes a FieldCtrl for offline use.
 */
namespace Ord.Client.Network
{
    using UnityEngine;

    using ExitGames.Client.Photon;

    using Ord.Component;
    using Ord.Component.GameSystem;
    
    public class COfflineSV
    {
        private FieldCtrl m_fieldCtrl = new FieldCtrl();


        public CHandlerManager RequestHandler { get; private set; }

        public COfflineSV()
        {
            this.m_fieldCtrl = new FieldCtrl();

            Log.InfoLogger = UnityEngine.Debug.Log;
            Log.ErrorLogger = UnityEngine.Debug.LogError;
            Log.FatalLogger = UnityEngine.Debug.LogError;

            this.RequestHandler = new CHandlerManager();

            this.m_fieldCtrl.OfflineInitialize();
        }
    }
}
