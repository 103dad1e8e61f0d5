/*
 * Drives a menu part that shows either a labelled sortie button or a quest score label. Instance
 * lazily finds the component under the menu manager's GUI parts and runs Awake by hand so the
 * child references are cached before use. Callers open, close, toggle the collider and replace the
 * click handler through that instance.
 */
using UnityEngine;


namespace Ord.Client.Render.UI.MenuParts
{
   public class CUIEraButton : MonoBehaviour
   {

      /// <summary>
      /// インスタンス取得プロパティ
      /// </summary>
      public static CUIEraButton Instance
      {
         get
         {
            if (s_instance == null)
            {
               s_instance = Ord.Client.Menu.CMenuMan.Instance.GetGUIParts("MenuPanel/MenuParts/EraButton").GetComponent<CUIEraButton>();
               // Awake is called directly because a component on an inactive object may not have
               // run Awake yet, which would leave the cached children null.
               s_instance.Awake();
            }
            return s_instance;
         }
      }

      /// <summary>
      /// シングルトン用のインスタンス
      /// </summary>
      private static CUIEraButton	s_instance = null;

      private GameObject	m_oEraButton;
      private UILabel m_lEraButton;
      private GameObject	m_oQuestScore;
      private UILabel m_lQuestScore;
      // Use this for initialization
      void Awake()
      {
         // Keeps the first instance registered, but every Awake still refreshes this object's
         // child references.
         if (s_instance == null)
         {
            s_instance = this;
         }

         // Child names are fixed, so a missing child makes the following lines fail with a null
         // reference.
         Transform tf = gameObject.transform.FindChild("UI_QuestEraButton");
         m_oEraButton = tf.FindChild("SortieSprite").gameObject;
         m_lEraButton = m_oEraButton.transform.FindChild("SortieLabel").GetComponent<UILabel>();
         m_oQuestScore = tf.FindChild("Quest_score").gameObject;
         m_lQuestScore = m_oQuestScore.GetComponent<UILabel>();
      }

      /// <summary>
      /// 開く
      /// </summary>
      public void Open()
      {
         this.gameObject.SetActive(true);
         // This overload hides the score but leaves the button's active state as it was.
         m_oQuestScore.SetActive(false);
      }

      /// <summary>
      /// 開く
      /// </summary>
      public void Open(string buttonLabel, string ScoreLabel = "")
      {
         this.gameObject.SetActive(true);
         // An empty ScoreLabel (the default) shows the button with buttonLabel. For example,
         // Open("Go") shows the button, while Open("Go", "120") hides it, shows "120" and ignores
         // "Go".
         if (ScoreLabel == string.Empty)
         {
            m_oEraButton.SetActive(true);
            m_lEraButton.text = buttonLabel;
            m_oQuestScore.SetActive(false);
         }
         else
         {
            m_oEraButton.SetActive(false);
            m_oQuestScore.SetActive(true);
            m_lQuestScore.text = ScoreLabel;
         }
      }

      /// <summary>
      /// コライダーのON、OFF切り替え
      /// </summary>
      /// <param name="bOn"></param>
      public void SetCollider(bool bOn)
      {
         // Only the button child's collider is switched, so the score label is unaffected.
         m_oEraButton.GetComponent<Collider>().enabled = bOn;
      }

      /// <summary>
      /// ボタンのデリゲート変更
      /// </summary>
      /// <param name="btDelegate"></param>
      public void SetButton(EventDelegate btDelegate)
      {
         // Clearing first means only btDelegate runs on click, so repeated calls keep just the
         // latest delegate.
         m_oEraButton.GetComponent<UIButton>().onClick.Clear();
         m_oEraButton.GetComponent<UIButton>().onClick.Add(btDelegate);
      }

      /// <summary>
      /// 閉じる
      /// </summary>
      public void Close()
      {
         this.gameObject.SetActive(false);
      }
   }
}
