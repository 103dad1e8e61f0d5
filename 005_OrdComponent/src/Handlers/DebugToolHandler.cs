/*
 * Answers debug-tool requests for the field list and for one field's details by checking the
 * request and delegating to FieldCtrl and Field. An invalid request or a null result comes back as
 * a fresh response whose Result is INVALID_PACKET_DATA; otherwise the delegate's response object
 * is returned as it is.
 */
using Ord.Common;
using System.Reflection;
using Ord.Component.Handlers;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using Ord.Component.GameSystem;

namespace Ord.Component.Handlers
{
    /// <summary>
    /// DebugToolHandler 
    /// </summary>
    public class DebugToolHandler
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DebugToolHandler()
        {
        }

        /// <summary>
        /// フィールド情報リスト取得
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResDToolFieldList GetFieldList(ReqDToolFieldList req)
        {  
            ResDToolFieldList res = new ResDToolFieldList();

            if (req.IsValid == false)
            {
                res.Result = (short)eRESULT.INVALID_PACKET_DATA;
                return res;
            }

            // フィールド情報取得
            ResDToolFieldList resData = FieldCtrl.Instance.GetFieldList(req);
            // A null from FieldCtrl becomes an INVALID_PACKET_DATA result; a non-null response
            // replaces res entirely, so its Result is whatever FieldCtrl set.
            if (resData == null)
            {
                res.Result = (short)eRESULT.INVALID_PACKET_DATA;
            }
            else
            {
                res = resData;
            }

            return res;          
        }

        /// <summary>
        /// フィールド詳細情報取得
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResDToolFieldDetail GetFieldDetail(ReqDToolFieldDetail req)
        {
            ResDToolFieldDetail res = new ResDToolFieldDetail();

            if (req.IsValid == false)
            {
                res.Result = (short)eRESULT.INVALID_PACKET_DATA;
                return res;
            }

            // フィールド取得
            int field_no = req.field_no;
            Field targetField = FieldCtrl.Instance.GetField(field_no);
            // An unknown field_no is logged and reported as INVALID_PACKET_DATA before the field
            // is ever asked for details.
            if (targetField == null)
            {
                Log.Error(string.Format("DebugToolHandler::GetFieldDetail - No Field - field_no={0}", field_no));
                res.Result =(short)eRESULT.INVALID_PACKET_DATA;
                return res;
            }

            // フィールドの詳細情報を返す
            ResDToolFieldDetail resData = targetField.GetFieldDetail(req);
            
            if (resData == null)
            {
                res.Result = (short)eRESULT.INVALID_PACKET_DATA;
            }
            else
            {
                res = resData;
            }

            return res;
        }

    }
}
