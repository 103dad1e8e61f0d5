/*
 * Shows a gimmick's on-field status: a countdown label, a strength icon (levels 1 to 3) and a
 * battle-point telop with title and points. The time label and strength icon are tinted by the
 * owning team. That team is cached so the colours are written only when it changes, while the
 * telop is recoloured on every call. ResetData hides all three parts. The Set and Play methods
 * fill them in but do not show the time label or icon; the isTimeRender and isStrengthRender
 * setters do that.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Render
{
    public class CGimmickStatus : MonoBehaviour
    {
        private UILabel m_TimeLabel;
        /// <summary>
        /// Write-only; calls SetActive only when the active-in-hierarchy state differs from the
        /// wanted value.
        /// </summary>
        public  bool isTimeRender {
            set {
                if (this.m_TimeLabel.gameObject.activeInHierarchy != value) {
                    this.m_TimeLabel.gameObject.SetActive(value);
                }
            }
        }

        private GameObject m_goPointRoot;
        private UILabel m_PointLabel;
        private UILabel m_PointTitleLabel;

        [SerializeField]
        [Header("ラベルカラー")]
        private Color m_BlueLabelColor;
        [SerializeField]
        private Color m_RedLabelColor;
        [Header("ギミック強さカラー")]
        [SerializeField]
        private Color m_BlueStrengthColor;
        [SerializeField]
        private Color m_RedStrengthColor;

        private UISprite m_spStrength;
        public bool isStrengthRender
        {
            set
            {
                if (this.m_spStrength.gameObject.activeInHierarchy != value)
                {
                    this.m_spStrength.gameObject.SetActive(value);
                }
            }
        }
        /// <summary>
        /// The last team applied by CheckLabelColor. Starting at MAX makes the first call with any
        /// real team repaint.
        /// </summary>
        private eTEAMID m_eOccupationTeam = eTEAMID.MAX;
        void Awake() {
            m_TimeLabel = this.transform.FindChild("TimeLabel").GetComponent<UILabel>();
            m_spStrength = this.transform.FindChild("StrengthIcon").GetComponent<UISprite>();
            // The "BattlePoint" child is the root of the telop; its title and point labels sit
            // under "Dummy".
            var BattlePointRoot = transform.FindChild("BattlePoint").transform;
            m_goPointRoot = BattlePointRoot.gameObject;
            m_PointTitleLabel = BattlePointRoot.FindChild("Dummy/FameLabel").GetComponent<UILabel>();
            m_PointLabel = BattlePointRoot.FindChild("Dummy/PointLabel").GetComponent<UILabel>();
        }

        void Start()
        {
        }

        void Update() {
        }
        public void ResetData() {
            this.isTimeRender = false;
            this.isStrengthRender = false;
            this.m_goPointRoot.SetActive(false);
        }

        public void SetTime(float time, eTEAMID team) {
            CheckLabelColor(team);
            // The "00.00" format pads and rounds to two decimals, so 5.3 shows "05.30" and 12.345
            // shows "12.35" (or "12.34", depending on float rounding).
            this.m_TimeLabel.text = time.ToString("00.00");
        }

        public void SetGimmickStrength(int strength, eTEAMID team) {
            // The colour is applied before the range check, so an out-of-range strength still
            // updates the team tint but keeps the old icon.
            CheckLabelColor(team);
            if (strength < 1 || strength > 3) { return; }
            // d2 pads to two digits: strength 2 gives "Area_Icon02".
            this.m_spStrength.spriteName = string.Format("Area_Icon{0:d2}", strength);
        }

        public void PlayBPTelop(eBATTLEPOINT_CATEGORY eIcon,int point,string title, eTEAMID team) {
            SetBPTelopLabelColor(team);
			// Shows the telop root. ResetData is the only place in this class that hides it again.
			m_goPointRoot.SetActive(true);
			m_PointTitleLabel.text = title;
	        // point 15 shows "+15pt".
	        m_PointLabel.text = "+" + point + "pt";
        }

        private void SetBPTelopLabelColor(eTEAMID team) {

            // Not cached, unlike CheckLabelColor. A team other than WEST, EAST or NULL leaves the
            // previous effect colours on both labels.
            if (team == eTEAMID.WEST_TEAM) {
                this.m_PointTitleLabel.effectColor = m_BlueLabelColor;
                this.m_PointLabel.effectColor = m_BlueLabelColor;
            } else if (team == eTEAMID.EAST_TEAM) {
                this.m_PointTitleLabel.effectColor = m_RedLabelColor;
                this.m_PointLabel.effectColor = m_RedLabelColor;
            } else if (team == eTEAMID.NULL_TEAM) {
                m_PointTitleLabel.effectColor = Color.black;
                m_PointLabel.effectColor = Color.black;
            }
        }

        private void CheckLabelColor(eTEAMID team) {
            // Skips all work when the team is the same as last time. A team other than the three
            // handled below is still cached, but the colours stay as they were.
            if (this.m_eOccupationTeam != team) {
                this.m_eOccupationTeam = team;

                if (this.m_eOccupationTeam == eTEAMID.WEST_TEAM) {
                    this.m_TimeLabel.effectColor = m_BlueLabelColor;
                    this.m_spStrength.color = this.m_BlueStrengthColor;

                } else if (this.m_eOccupationTeam == eTEAMID.EAST_TEAM) {
                    this.m_TimeLabel.effectColor = m_RedLabelColor;
                    this.m_spStrength.color = this.m_RedStrengthColor;

                } else if (this.m_eOccupationTeam == eTEAMID.NULL_TEAM) {
                    this.m_TimeLabel.effectColor = Color.black;
                    this.m_spStrength.color = Color.white;
                }
            }
        }
    }

}
