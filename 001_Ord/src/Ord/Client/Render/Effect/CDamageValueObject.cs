/*
 * Plays one floating number: a damage value, a heal or an invalid hit. SetLabelData hides all the
 * labels and the status icon, resets the scale, and picks one label by attack category. It then
 * sets that label's text and colour and restarts every tweener under the object from the
 * beginning, so the same object can be reused for each new number.
 */
using UnityEngine;
using Ord.Common.Enum;

namespace Ord.Client.Render.Effect
{
    public class CDamageValueObject : MonoBehaviour
    {
        private GameObject m_goDamageAction;
        private UILabel m_NormalDamageLabel;
        private UILabel m_MyDamageLabel;
        private UILabel m_SkillDamage;
        private UILabel m_OtherLabel;

        /// <summary>
        /// Only applied to m_OtherLabel, for HEAL; the three damage labels keep the colours they
        /// already have.
        /// </summary>
        public Color HealColor = Color.blue;
        public Color InvalidColor = Color.gray;
        /// <summary>
        /// Public settings edited in the Inspector. DefaultScale is applied on every call and
        /// InvalidScale only for INVALID.
        /// </summary>
        public float SkillStartDelay = 0.5f;

        public Vector3 DefaultScale = Vector3.one;
        public Vector3 InvalidScale = new Vector3(0.5f, 0.5f, 1.0f);

        void Awake()
        {
            // Hidden at the start of every SetLabelData call, with nothing in this class showing
            // it again.
            m_goDamageAction = this.transform.FindChild("Anime/ValueLabel/StatusIcon").gameObject;
            m_NormalDamageLabel = this.transform.FindChild("Anime/ValueLabel_Damag").GetComponent<UILabel>();
            m_MyDamageLabel = this.transform.FindChild("Anime/ValueLabel_MyDamag").GetComponent<UILabel>();
            m_SkillDamage = this.transform.FindChild("Anime/ValueLabel_SkillDamag").GetComponent<UILabel>();
            m_OtherLabel = this.transform.FindChild("Anime/ValueLabel").GetComponent<UILabel>();
        }

        void Start()
        {

        }

        void Update()
        {

        }

        public void SetLabelData(int value, eATTACK_CATEGORY patern, bool isSkill)
        {
            // Converts the number with int.ToString and shares the string overload's logic.
            SetLabelData(value.ToString(), patern, isSkill);
        }

        public void SetLabelData(string text, eATTACK_CATEGORY patern, bool isSkill)
        {
            m_goDamageAction.SetActive(false);
            m_NormalDamageLabel.gameObject.SetActive(false);
            m_MyDamageLabel.gameObject.SetActive(false);
            m_SkillDamage.gameObject.SetActive(false);
            m_OtherLabel.gameObject.SetActive(false);
            // Reset on each call so the shrink from an earlier INVALID hit does not stay on a
            // later number.
            this.transform.localScale = DefaultScale;
            UILabel l;
            switch (patern)
            {
                case eATTACK_CATEGORY.DAMAGE:
                    l = m_NormalDamageLabel;
                    break;

                case eATTACK_CATEGORY.MY_DAMAGE:
                    l = m_MyDamageLabel;
                    break;

                case eATTACK_CATEGORY.SKILLDAMAGE:
                    l = m_SkillDamage;
                    break;

                case eATTACK_CATEGORY.HEAL:
                    l = m_OtherLabel;
                    // The colour is written every time because HEAL, INVALID and the default case
                    // share m_OtherLabel, and each would otherwise keep the other's colour.
                    l.color = HealColor;
                    break;

                case eATTACK_CATEGORY.INVALID:
                    l = m_OtherLabel;
                    l.color = InvalidColor;
                    this.transform.localScale = InvalidScale;
                    break;

                default:
                    // Any other category uses the invalid grey but keeps DefaultScale, unlike
                    // INVALID.
                    l = m_OtherLabel;
                    l.color = InvalidColor;
                    break;

            }

            l.text = text;
            l.gameObject.SetActive(true);

            //全部のデータをリセットした後で再生する
            var goTweenScales = this.GetComponentsInChildren<UITweener>(true);
            foreach (var goTween in goTweenScales)
            {
                goTween.ResetToBeginning();
                goTween.PlayForward();
            }
        }

    }
}
