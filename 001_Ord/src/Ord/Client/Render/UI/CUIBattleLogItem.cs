/*
 * Drives one row of the battle log. Setup activates the row, fills its label, chooses between the
 * normal and the small icon sprite, resets its position and plays the move tween forward. When the
 * tween finishes, the row deactivates itself, which marks it free for CUIBattleLog to reuse. Show
 * toggles only the renderers, so hidden rows still move and expire on time.
 */
using UnityEngine;

namespace Ord.Client.Render.UI
{
    /// <summary>
    /// 1つのバトルログを管理するクラス
    /// </summary>
    public class CUIBattleLogItem : MonoBehaviour
    {
        /// <summary>
        /// 参照オブジェクトを管理するクラス
        /// </summary>
        [System.Serializable]
        public class CAttachObject
        {
            public UILabel     msgLabel; //ログメッセージ表示するラベル
            public UISprite iconSprite; //ログに表示するアイコン
            public UISprite miniIconSprite; //ログに表示する小さい方のアイコン
            public UISprite BGSprite; //背景
            public UIPlayTween movePlayTween; //移動用のトゥイーン
        }//CAttachObject

        /// <summary>
        /// 参照オブジェクト
        /// </summary>
        [Header("参照オブジェクト設定　※触らない")]
        [SerializeField]
        private CAttachObject _cAttach;
        private CAttachObject Attach { get { return _cAttach; } }

        /// <summary>
        /// activeSelf ignores parents, so a row counts as in use whenever its own flag is set, even
        /// if an ancestor is inactive.
        /// </summary>
        public bool IsActive { get { return gameObject.activeSelf; } }

        /// <summary>
        /// The callback is registered once per instance here, not in Setup, so reusing a row does
        /// not add the same callback again.
        /// </summary>
        void Awake()
        {
            //移動完了時のコールバック登録
            EventDelegate.Add(Attach.movePlayTween.onFinished, OnFinishMoveTween);
        }//Awake()

        /// <summary>
        /// アニメーションが終了したら
        /// </summary>
        public void OnFinishMoveTween()
        {
            //非アクティブに設定
            this.gameObject.SetActive(false);
        }//OnFinishMoveTween()

        /// <summary>
        /// 初期化時呼ぶ
        /// </summary>
        public void Setup(CUIBattleLog.LogInfo logInfo, bool isShow, System.Func<string, bool> isMiniSpriteFunc, bool isActive = true)
        {
            this.gameObject.SetActive(isActive);

            Attach.msgLabel.text = logInfo.msg;
            Attach.msgLabel.color = logInfo.color;

            //表示するアイコン名取得
            string iconSpriteName = GetIconSpriteName(logInfo);

            // 小さい物の使用有無を判定して、アイコン表示を設定する
            bool isMiniSprite = isMiniSpriteFunc(iconSpriteName); //小さいののアイコンを使うかどうか
            // Exactly one of the two icon objects is active; both get the same sprite name, so
            // either one can show it.
            Attach.iconSprite.gameObject.SetActive(!isMiniSprite);
            Attach.miniIconSprite.gameObject.SetActive(isMiniSprite);

            // アイコンのスプライト名設定
            Attach.iconSprite.spriteName     = iconSpriteName; 
            Attach.miniIconSprite.spriteName = iconSpriteName;

            // 初期化。0,0
            this.transform.localPosition = Vector3.zero;
            
            // ログの開閉状態にあったアルファに設定する。
            Show(isShow);

            // 再生
            Attach.movePlayTween.Play(true);
        }//Setup()

        /// <summary>
        /// ログ情報に応じて表示するアイコン名を取得
        /// </summary>
        string GetIconSpriteName(CUIBattleLog.LogInfo logInfo)
        {
            // Later checks overwrite earlier ones, so when both an element and a BP category are
            // set, the BP icon name wins; when none is set, the name stays empty.
            string iconSpriteName = string.Empty;

            if(logInfo.IsUseConditionIcon)
            {   //状態異常のアイコンを使用する
                iconSpriteName = CRenderDef.ConvIconEnum2IconName(logInfo.eConditionIcon);
            }

            if(logInfo.IsUseElementIcon)
            {   //属性のアイコンを使用する
                iconSpriteName = CRenderDef.ConvElementEnum2IconName(logInfo.eElement);
            }

            if (logInfo.IsUseBPCategoryIcon)
            {   //ポイントのアイコンを使用する
                iconSpriteName = CRenderDef.ConvBPCategory2IconName(logInfo.eBPCategory);
            }

            return iconSpriteName;
        }//GetIconSpriteName()

        /// <summary>
        /// 表示・非表示を切り替える
        /// </summary>
        public void Show(bool isShow)
        {
            // Only renderers are toggled; the GameObject stays active, so its tween keeps running
            // and IsActive is unchanged.
            Attach.msgLabel.enabled      = isShow;
            Attach.iconSprite.enabled    = isShow;
            Attach.miniIconSprite.enabled= isShow;
            Attach.BGSprite.enabled      = isShow;
        }//Show()

        /// <summary>
        /// 初期化を行う
        /// </summary>
        public void Reset()
        {
            // Deactivating returns the row to the pool without waiting for its tween to finish.
            this.gameObject.SetActive(false);
        }//Reset()
    }
}
