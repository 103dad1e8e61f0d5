/*
 * Collects battle log entries in a locked queue, possibly from another thread, and on the main
 * thread turns them into on-screen log rows at a limited rate. AddBattleLog works out the text
 * colour from the entry's eLogColor and enqueues the entry. On each Update, PopLog dequeues at
 * most one entry while no wait is pending, hands it to a reused or newly created CUIBattleLogItem,
 * and starts a wait that ExecPopWaitCoroutine steps by hand until popWaitTime seconds have passed.
 * Rows go back to the pool by deactivating themselves, and Show pushes the open/closed flag
 * m_IsShow to every row and to the toggle button's two sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ord.Client.Render.UI
{
    /// <summary>
    /// バトルログのUIの制御クラス
    /// </summary>
    public class CUIBattleLog : MonoBehaviour
    {
        /// <summary>
        /// 参照オブジェクト
        /// </summary>
        [System.Serializable]
        public class CAttachObject
        {
            public Transform itemRoot; //ログ生成時の親Transform
            /// <summary>
            /// Prefab cloned by CreateItem whenever no inactive row exists; each clone is parented
            /// to itemRoot and placed at its origin.
            /// </summary>
            public GameObject itemObject; //ログオブジェクト

            public UIButton dispButton; //開閉ボタン
            /// <summary>
            /// Exactly one of these two sprites is enabled at a time: ChangeButtonSprite enables ON
            /// while the log is shown and OFF while it is hidden.
            /// </summary>
            public UISprite buttonSpriteON;  //開閉ボタンON時
            public UISprite buttonSpriteOFF; //開閉ボタンOFF時
        }

        /// <summary>
        /// ログに色を出すための条件
        /// </summary>
        public enum eLogColor
        {
            /// <summary>
            /// GetMsgColor maps D to plain white; every other member maps to a colour field of
            /// CSettingParam.
            /// </summary>
            D, //指定なし
            BUFF,
            DEBUFF,
            CURE,
            SKILL,
            BP,
        }//eLogColor

     
        /// <summary>
        /// 表示するログ情報
        /// </summary>
        [System.Serializable]
        public struct LogInfo
        {
            /// <summary>
            /// Each constructor sets one of the three icon fields and leaves the other two at NONE;
            /// if several are set by hand, the row's GetIconSpriteName uses the BP category first,
            /// then the element, then the condition icon.
            /// </summary>
            public Ord.Common.Enum.eCONDITION_ICON eConditionIcon; //表示する状態異常のアイコン
            public Ord.Common.Enum.eELEMENT eElement;              //表示する属性のアイコン
            public Ord.Common.Enum.eBATTLEPOINT_CATEGORY eBPCategory;  //表示するポイントのアイコン

            public string msg; //表示する文字列

            public eLogColor eLogColor; //ログに色を出すための条件
            
            /// <summary>
            /// Any colour stored here, including one passed to the older constructors, is
            /// overwritten by AddBattleLog from eLogColor before the entry is queued; the current
            /// constructors just fill it with white.
            /// </summary>
            [HideInInspector]
            public Color color; //表示する文字色 ※オンゲーム時 eLogColorから逆算

            #region 使われていないコンストラクタ
            /// <summary>
            /// These constructors set eLogColor to D, so an entry built with them and added through
            /// AddBattleLog is shown in white, whatever colour was passed.
            /// </summary>
            [System.Obsolete("旧")]
            public LogInfo(Ord.Common.Enum.eCONDITION_ICON _eConditionIcon, Color _msgColor, string _msg)
            {
                this.eConditionIcon = _eConditionIcon;
                this.eElement       = Ord.Common.Enum.eELEMENT.NONE;
                this.eBPCategory    = Ord.Common.Enum.eBATTLEPOINT_CATEGORY.NONE;

                this.color = _msgColor;
                this.msg   = _msg;
                this.eLogColor = eLogColor.D;
            }

            [System.Obsolete("旧")]
            public LogInfo(Ord.Common.Enum.eELEMENT _eElementIcon, Color _msgColor, string _msg)
            {
                this.eConditionIcon = Ord.Common.Enum.eCONDITION_ICON.NONE;
                this.eElement = _eElementIcon;
                this.eBPCategory = Ord.Common.Enum.eBATTLEPOINT_CATEGORY.NONE;

                this.color = _msgColor;
                this.msg = _msg;
                this.eLogColor = eLogColor.D;
            }

            [System.Obsolete("旧")]
            public LogInfo(Ord.Common.Enum.eBATTLEPOINT_CATEGORY _eBPCategory, Color _msgColor, string _msg)
            {
                this.eConditionIcon = Ord.Common.Enum.eCONDITION_ICON.NONE;
                this.eElement = Ord.Common.Enum.eELEMENT.NONE;
                this.eBPCategory = _eBPCategory;

                this.color = _msgColor;
                this.msg = _msg;
                this.eLogColor = eLogColor.D;
            }
            #endregion 使われていないコンストラクタ

            /// <summary>
            /// Each current constructor fills one icon field and stores the colour category, which
            /// AddBattleLog turns into an actual colour.
            /// </summary>
            public LogInfo(Ord.Common.Enum.eCONDITION_ICON _eConditionIcon, eLogColor _eLogColor, string _msg)
            {
                this.eConditionIcon = _eConditionIcon;
                this.eElement = Ord.Common.Enum.eELEMENT.NONE;
                this.eBPCategory = Ord.Common.Enum.eBATTLEPOINT_CATEGORY.NONE;

                this.color = Color.white;
                this.msg = _msg;
                this.eLogColor = _eLogColor;
            }

            public LogInfo(Ord.Common.Enum.eELEMENT _eElementIcon, eLogColor _eLogColor, string _msg)
            {
                this.eConditionIcon = Ord.Common.Enum.eCONDITION_ICON.NONE;
                this.eElement = _eElementIcon;
                this.eBPCategory = Ord.Common.Enum.eBATTLEPOINT_CATEGORY.NONE;

                this.color = Color.white;
                this.msg = _msg;
                this.eLogColor = _eLogColor;
            }

            public LogInfo(Ord.Common.Enum.eBATTLEPOINT_CATEGORY _eBPCategory, eLogColor _eLogColor, string _msg)
            {
                this.eConditionIcon = Ord.Common.Enum.eCONDITION_ICON.NONE;
                this.eElement = Ord.Common.Enum.eELEMENT.NONE;
                this.eBPCategory = _eBPCategory;

                this.color = Color.white;
                this.msg = _msg;
                this.eLogColor = _eLogColor;
            }

            /// <summary>
            /// 指定なしかどうか
            /// </summary>
            public bool IsUseConditionIcon { get { return eConditionIcon != Ord.Common.Enum.eCONDITION_ICON.NONE; } }
            public bool IsUseElementIcon   { get { return eElement != Ord.Common.Enum.eELEMENT.NONE; } }
            public bool IsUseBPCategoryIcon{ get { return eBPCategory != Ord.Common.Enum.eBATTLEPOINT_CATEGORY.NONE; } }

        }//LogInfo

        /// <summary>
        /// パラメータ設定
        /// </summary>
        [System.Serializable]
        public class CSettingParam
        {
            /// <summary>
            /// Copied once in Awake into m_MiniIconNameHash; changing the array at run time has no
            /// effect on IsMiniSprite.
            /// </summary>
            [Header("Sprite02(縮小)に設定するアイコン名")]
            public string[] miniIconNames;
            /// <summary>
            /// Minimum number of seconds between two rows appearing. With 0.6, a burst of queued
            /// entries appears one every 0.6 s or a little more, because the check runs once per
            /// frame; with 0, the wait ends in the same frame it starts, so one row appears per
            /// frame.
            /// </summary>
            [Header("この間隔でログがポップ")]
            public float popWaitTime = 0.6f;
            
            [Header("文字色")]
            public Color colorBUFF   = new Color(1.0f, 0.5f, 0.0f, 1.0f); //バフ
            public Color colorDEBUFF = Color.blue;   //デバフ
            public Color colorCURE   = Color.green;  //回復
            public Color colorSKILL  = Color.yellow; //スキル
            public Color colorBP     = Color.white;  //ポイント
        }//CSettingParam

        /// <summary>
        /// 参照オブジェクト
        /// </summary>
        [Header("参照オブジェクト設定 ※触らない")]
        [SerializeField]
        private CAttachObject _cAttach;
        private CAttachObject Attach { get { return _cAttach; } }
        /// <summary>
        /// パラメータ
        /// </summary>
        [Header("パラメータ設定")]
        [SerializeField]
        private CSettingParam _cSettingParam;
        private CSettingParam SettingParam { get { return _cSettingParam; } }

        /// <summary>
        /// ログ情報をキューで管理
        /// </summary>
        Queue<LogInfo> m_LogInfoList;
        /// <summary>
        /// 実際に生成した物を管理するリスト
        /// </summary>
        List<CUIBattleLogItem> m_LogItemList;

        /// <summary>
        /// ログポップの待機時間用コルーチン
        /// </summary>
        IEnumerator m_PopWaitEnumerator;

        /// <summary>
        /// 小さいスプライト用のハッシュ
        /// </summary>
        HashSet<string> m_MiniIconNameHash;

        /// <summary>
        /// ログを見えた状態にしているかのフラグ
        /// </summary>
        bool m_IsShow;
        /// <summary>
        /// ログを見えた状態かどうかのフラグを外部参照するためのプロパティ
        /// </summary>
        public bool IsShow
        {
            get { return m_IsShow; }
            // Setting goes through Show, so rows and button sprites change together with the flag
            // instead of only the field changing.
            set { Show(value, m_LogItemList); }
        }

        void Awake()
        {
            // インスタンス生成
            m_LogInfoList    = new Queue<LogInfo>();
            // The list must exist before Show below and before the first Update; Show with this
            // still-empty list only sets the flag and the button sprites.
            m_LogItemList    = new List<CUIBattleLogItem>();
            m_PopWaitEnumerator = null;

            // ログ表示ボタンのコールバック設定
            EventDelegate.Add(Attach.dispButton.onClick, this.OnClickDispButton);

            // 最初は見えない状態に設定
            Show(false, m_LogItemList);

            // 小さいスプライト用ハッシュの設定
            m_MiniIconNameHash = new HashSet<string>();
            // Copies the inspector list into a hash set, so IsMiniSprite, called once for each
            // popped row, is a hash lookup rather than an array scan.
            for (int i = 0; i < SettingParam.miniIconNames.Length; i++)
            {
                var name = SettingParam.miniIconNames[i];
                if(!m_MiniIconNameHash.Contains(name))
                {   //小さいスプライト用に設定
                    m_MiniIconNameHash.Add(name);
                }
            }
        }//Awake()
        /// <summary>
        /// PopLog runs before ExecPopWaitCoroutine, so a wait started by a pop takes its first step
        /// in the same frame. Neither is a Unity coroutine, so both stop while this component or
        /// its object is inactive, and queued entries wait until it is active again.
        /// </summary>
        void Update ()
        {
            //ログポップ
            PopLog();

            //ポップ待機用の
            ExecPopWaitCoroutine();
        }//Update()

        /// <summary>
        /// バトル中のログを追加する
        /// この関数は別スレッドから呼ばれるので、
        /// この関数内ではUIの処理をしないこと
        /// </summary>
        public void AddBattleLog(LogInfo logInfo)
        {
            //表示する文字色を設定
            logInfo.color = GetMsgColor(logInfo.eLogColor);
            //キューにログ情報を登録
            lock (m_LogInfoList)
            {
                // The same queue object is locked in PopLog and ResetData, so enqueueing from
                // another thread never interleaves with Dequeue or Clear on the main thread.
                m_LogInfoList.Enqueue(logInfo);
            }
        }//AddBattleLog()

        /// <summary>
        /// ログをキューに溜めてるなら、キューから取り出しログを生成
        /// </summary>
        void PopLog()
        {
            LogInfo logInfo;
            lock (m_LogInfoList)
            {
                // Returns without popping while a wait is pending, so at most one row appears per
                // popWaitTime; the lock is released before any UI work starts.
                if(m_LogInfoList.Count == 0 || m_PopWaitEnumerator != null){
                    return;
                }

                //キューからログ情報を取得
                logInfo = m_LogInfoList.Dequeue();
            }

            //表示する非アクティブなのあるなら、そのログにセットアップ
            CUIBattleLogItem item = CreateOrGetNonActiveItem();
            // IsMiniSprite is passed as a delegate so the row can choose the icon size after it
            // resolves the sprite name; m_IsShow makes a new row match the current open/closed
            // state.
            item.Setup(logInfo, m_IsShow, this.IsMiniSprite);

            // ExecPopWaitCoroutine steps this wait in the same frame and clears it once
            // popWaitTime has elapsed, which lets the next PopLog go ahead.
            m_PopWaitEnumerator = PopLogWaitCoroutine(SettingParam.popWaitTime);
        }//PopLog()

        /// <summary>
        /// 非アクティブのアイテムがあるなら取得。ないなら生成
        /// </summary>
        CUIBattleLogItem CreateOrGetNonActiveItem()
        {
            CUIBattleLogItem item = null;
            //非アクティブなのを検索
            item = FindNonActiveItem(m_LogItemList);
            // A row becomes free when its move tween finishes and it deactivates itself. If every
            // row is still moving, the pool grows by one; it shrinks only through DestroyLogItem.
            if(item == null){
                //なかったので、生成
                item = CreateItem(Attach.itemObject, Attach.itemRoot);
                m_LogItemList.Add(item);
            }
            return item;
        }//CreateOrGetNonActiveItem()

        /// <summary>
        /// 引数のリスト内のアイテムのうち、非アクティブなアイテムを返す。
        /// ない場合nullを返す
        /// </summary>
        CUIBattleLogItem FindNonActiveItem(List<CUIBattleLogItem> list)
        {
            // Returns the first inactive row in list order; IsActive checks only the row's own
            // active flag.
            for(int i=0; i<list.Count; i++)
            {
                var item = list[i];
                if(!item.IsActive)
                {
                    return item;
                }
            }

            return null;
        }//FindNonActiveItem()

        /// <summary>
        /// 別スレッドから生成するとエラーが発生するので、ここでインスタンシエイトする
        /// </summary>
        CUIBattleLogItem CreateItem(GameObject itemObj, Transform parent)
        {
            // Reached only from PopLog during Update, so instantiation happens on the main thread.
            CUIBattleLogItem item = null;
            //生成
            item = CRenderDef.CreateItem<CUIBattleLogItem>(itemObj, parent);
            //生成したものを強制的に中心に設定
            item.transform.localPosition = Vector3.zero;

            return item;
        }//CreateItem()

        /// <summary>
        /// コルーチンの更新時呼ぶ用
        /// </summary>
        void ExecPopWaitCoroutine()
        {
            if(m_PopWaitEnumerator == null){
                return;
            }

            // Each MoveNext runs the wait loop once and returns false when the elapsed time
            // reaches the limit. Example: with popWaitTime 0.6 and a pop at Time.time 10.0, the
            // calls at 10.0 and 10.5 return true, and the first call at or after 10.6 returns
            // false and clears the field.
            bool isTerm = !m_PopWaitEnumerator.MoveNext();
            if(isTerm){
                m_PopWaitEnumerator = null;
            }
        }//ExecPopWaitCoroutine()

        /// <summary>
        /// ログをポップするときに待機するためのコルーチン
        /// </summary>
        IEnumerator PopLogWaitCoroutine(float waitTime)
        {
            // Time.time is scaled game time, so this wait lengthens when Time.timeScale is lowered
            // and does not advance while it is 0.
            float startTime = Time.time;

            while(Time.time - startTime < waitTime)
            {
                yield return null;
            }
        }//PopLogWaitCoroutine()

        /// <summary>
        /// データの初期化を行う
        /// </summary>
        public void ResetData()
        {
            // Dropping the pending wait lets the next entry pop at once; rows are only deactivated
            // through Reset and stay in the pool for reuse.
            m_PopWaitEnumerator = null;
            lock (m_LogInfoList)
            {
                m_LogInfoList.Clear();
            }
            for (int i = 0; i < m_LogItemList.Count; i++ )
            {
                m_LogItemList[i].Reset();
            }
        }

        /// <summary>
        /// 表示・非表示を切り替える
        /// </summary>
        public void Show(bool isShow, List<CUIBattleLogItem> list)
        {
            m_IsShow = isShow;

            // Only rows in the given list are changed; rows set up later take the state from
            // m_IsShow in Setup.
            for(int i=0; i<list.Count; i++)
            {
                var item = list[i];
                item.Show(isShow);
            }
            ChangeButtonSprite(m_IsShow);
        }//Show()

        /// <summary>
        /// ログオブジェクトを破棄する
        /// </summary>
        public void DestroyLogItem()
        {
            // Unity defers Destroy to the end of the frame, but the list is cleared at once, so
            // the next pop instantiates a fresh row.
            for (int i = 0; i < m_LogItemList.Count; i++)
            {
                var item = m_LogItemList[i];
                GameObject.Destroy(item.gameObject);
            }
            m_LogItemList.Clear();
        }

        Color GetMsgColor(eLogColor eColor)
        {
            // Example: BUFF returns colorBUFF, which defaults to (1, 0.5, 0, 1), an orange. A
            // value outside the six members, such as a cast integer, falls through to the error
            // log and white.
            switch(eColor)
            {
                case eLogColor.D:     return Color.white;     //指定なしの場合
                case eLogColor.BUFF:  return SettingParam.colorBUFF; //バフ
                case eLogColor.DEBUFF:return SettingParam.colorDEBUFF; //デバフ
                case eLogColor.CURE:  return SettingParam.colorCURE; //回復
                case eLogColor.SKILL: return SettingParam.colorSKILL; //スキル
                case eLogColor.BP:    return SettingParam.colorBP; //ポイント
            }

            Debug.LogError("eLogColor 設定されてない引数:" + eColor);
            return Color.white; //白色
        }//GetMsgColor()

        /// <summary>
        /// 引数のスプライト名が小さい物かどうか
        /// </summary>
        public bool IsMiniSprite(string spriteName)
        {
            // Called through the delegate that PopLog passes to each row's Setup.
            return ( m_MiniIconNameHash.Contains(spriteName) );
        }//IsMiniSprite()

        /// <summary>
        /// 表示ボタンが押されるとき
        /// </summary>
        public void OnClickDispButton()
        {
            //表示状態反転
            m_IsShow = !m_IsShow;

            // Show writes the toggled value to m_IsShow again and applies it to all rows and the
            // button.
            Show(m_IsShow, m_LogItemList);
        }//OnClickDispButton()

        void ChangeButtonSprite(bool isShow)
        {
            // Both sprites are set on every call, so the button never shows both states or
            // neither.
            Attach.buttonSpriteON.enabled  = isShow;
            Attach.buttonSpriteOFF.enabled = !isShow;
        }
    }
}
