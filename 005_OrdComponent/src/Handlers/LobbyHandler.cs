/*
 * Handles lobby requests. A ping reply also calls a lobby test hook. Login checks the entry pass
 * held in GameParamManager and then binds the connection to the user.
 */
using Ord.Common;
using Ord.Common.Packet;

namespace Ord.Component.Handlers
{
    public class LobbyHandler
    {
        public LobbyHandler()
        {

        }

        public ResPingPong ActPingPong(ReqPingPong req)
        {
            ResPingPong res = new ResPingPong();
            if (!req.IsValid)
            {
                // An invalid ping is only marked as an error; the code carries on, still calls the
                // test hook and returns the reply.
                res.Result = (short)eRETURN_CODE.ERROR;
            }
            GameSystem.Lobby.Instance.TestFunc_Pingpong();
            return res;
        }

        public ResLogin ActLogin(ReqLogin req, IOrdPeer peer)
        {
            ResLogin res = new ResLogin();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                Log.Error("LobbyHandler::ActLogin - Invalid Packet");
                return res;
            }
            int userID = req.user_id;
            string entryPass = req.entry_pass;
            Log.Info(string.Format("LobbyHandler::ActLogin - uid={0}", userID));
            // Also fails when the user has no GameParam entry, because CheckEntryPass returns
            // false for unknown IDs.
            if (ServerData.Instance.m_GameParamMgr.CheckEntryPass(userID, entryPass) != true)
            {
                Log.Error(string.Format("LobbyHandler::ActLogin - EntryPass Error - uid={0}", userID));
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // The entry can be removed between the pass check and this call, since each takes the
            // lock on its own; SetPeer then returns false and login is reported as ERROR.
            if (ServerData.Instance.m_GameParamMgr.SetPeer(userID, peer) == true)
            {
                //成功したらUserIDをセット
                peer.UserID = userID;
            }
            else
            {
                Log.Error("LobbyHandler::ActLogin - SetPeer Error - uid=" + userID);
                res.Result = (short)eRETURN_CODE.ERROR;
            }
            return res;
        }
    }
}
