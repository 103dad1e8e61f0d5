/*
 * Turns field requests into calls on the user's Field object. Every method follows the same path:
 * check that the packet is valid, look up the user's field number in GameParamManager, fetch that
 * Field from FieldCtrl, then pass the work on. Any failed step returns a new response whose Result
 * is ERROR. The user must have been added to GameParamManager, and given a field number, before
 * any of these requests can succeed. Some methods return the response that the field builds.
 * Others send the request on and return the default response.
 */
using Ord.Common;
using Ord.Common.Packet;
using Ord.Component.GameSystem;

namespace Ord.Component.Handlers
{
    public class FieldHandler
    {
        public FieldHandler()
        {

        }
        
        // 最新情報取得
        public ResNewestUpdate GetNewestUpdate(int userID, ReqNewestUpdate req)
        {
            // This object is only used for early error replies and for the requests that return
            // the default response; on success, GetNewestUpdate returns the field's own response
            // in its place.
            ResNewestUpdate res = new ResNewestUpdate();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            // Fails when the user has no GameParam entry, for example one never added or already
            // cleared by ServerData.RemoveUserData.
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            
            Field field = FieldCtrl.Instance.GetField(fieldNo);
            // A null field is treated the same as an unknown user: an ERROR reply with no further
            // work.
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            ResNewestUpdate res_2 = field.GetNewestUpdate(req);
            // A null from the field is reported as ERROR; otherwise the field's response is
            // returned exactly as the field built it.
            if (res_2 == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            res = res_2;
            return res;
        }
        
        // ユニット情報通常更新
        public ResUnitUpdate ActUnitUpdate(int userID, ReqUnitUpdate req)
        {
            ResUnitUpdate res = new ResUnitUpdate();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // Only this request checks a bool from the field; on success the default response is
            // returned with its Result left unchanged.
            if (!field.UnitUpdate(userID, req))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            return res;
        }
        
        // 控室イン
        public ResAnteroomJoin ActAnteroomJoin(int userID, ReqAnteroomJoin req)
        {
            ResAnteroomJoin res = new ResAnteroomJoin();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            
            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // Only the user ID reaches the field; the request body is used only for the IsValid
            // check.
            ResAnteroomJoin res_2 = field.AnteroomJoinUser(userID);
            if (res_2 == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            res = res_2;
            return res;
        }
        
        // フィールドイン
        public ResFieldJoin ActFieldJoin(int userID, ReqFieldJoin req)
        {
            ResFieldJoin res = new ResFieldJoin();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            
            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // Unlike the anteroom join, the whole request is passed to the field.
            ResFieldJoin res_2 = field.FieldJoinUser(userID, req);
            if (res_2 == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            res = res_2;
            return res;
        }

        // フィールドエンド通知
        public ResFieldLeave ActFieldLeave(IOrdPeer peer, int userID, ReqFieldLeave req)
        {
            ResFieldLeave res = new ResFieldLeave();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // LeaveUser's outcome is not checked, so once the field is found the reply is always
            // the default response.
            field.LeaveUser(userID);
            // Setting the peer's UserID to 0 undoes the binding made by LobbyHandler.ActLogin; the
            // user's GameParam entry, including its stored peer and field number, is left in
            // place.
            peer.UserID = 0;
            return res;
        }
        
        // フィールド状態取得
        public ResFieldState GetFieldState(int userID, ReqFieldState req)
        {
            ResFieldState res = new ResFieldState();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            
            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // The field builds the state reply from its own data; nothing from the request or the
            // user ID is passed in.
            ResFieldState res_2 = field.GetResFieldState();
            if (res_2 == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            res = res_2;
            return res;
        }
        
        // 結果送信
        public ResResultSubmit ActResultSubmit(int userID, ReqResultSubmit req)
        {
            ResResultSubmit res = new ResResultSubmit();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // Any outcome of SubmitResult is not reported back; the client receives the default
            // response once the field lookup succeeds.
            field.SubmitResult(userID, req);
            return res;
        }

        // バトルメンバー取得
        public ResBattleMember GetBattleMember(int userID, ReqBattleMember req)
        {
            ResBattleMember res = new ResBattleMember();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // No user ID is passed, so the reply does not depend on which member of the field
            // asked.
            ResBattleMember res_2 = field.GetBattleMember();
            if (res_2 == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            res = res_2;
            return res;
        }

        // ファイトゲージ更新
        public ResFightGauge ActFightGauge(int userID, ReqFightGauge req)
        {
            ResFightGauge res = new ResFightGauge();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // The gauge update is sent on without a result check, so the reply cannot show whether
            // the field accepted it.
            field.UpdateFightGauge(userID, req);
            return res;
        }
        
        // スタンプ送信
        public ResStamp ActStamp(int userID, ReqStamp req)
        {
            ResStamp res = new ResStamp();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // Like the gauge update, the stamp is sent on with the user ID and the result is not
            // examined.
            field.Stamp(userID, req);
            return res;
        }

        // 表情送信
        public ResEmotion ActEmotion(int userID, ReqEmotion req)
        {
            ResEmotion res = new ResEmotion();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // The emotion is sent on in the same way; any rejection inside the field is not
            // visible in the reply.
            field.Emotion(userID, req);
            return res;
        }

        // 陣形選択
        public ResSelectTroop ActSelectTroop(int userID, ReqSelectTroop req)
        {
            ResSelectTroop res = new ResSelectTroop();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // The troop choice is sent on without a result check.
            field.SelectTroop(userID, req);
            return res;
        }

        // 武器所持数選択
        public ResWeapon ActWeapon(int userID, ReqWeapon req)
        {
            ResWeapon res = new ResWeapon();
            if (!req.IsValid)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            int fieldNo = -1;
            if (!ServerData.Instance.m_GameParamMgr.TryGetFieldNo(userID, out fieldNo))
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }

            Field field = FieldCtrl.Instance.GetField(fieldNo);
            if (field == null)
            {
                res.Result = (short)eRETURN_CODE.ERROR;
                return res;
            }
            // The weapon count choice is sent on without a result check, in the same way as the
            // requests above.
            field.Weapon(userID, req);
            return res;
        }
    }
}
