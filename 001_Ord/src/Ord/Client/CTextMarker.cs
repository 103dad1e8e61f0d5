/*
 * Shows and places an NGUI label for a marker. Awake caches the child label and records its
 * original alignment and overflow; Init then sets display, colour, text and scale, resets
 * transforms, and stores the position mode. Every LateUpdate shows the label only if it has text,
 * is not hidden by ChangeDisplay, and Disp3DText is on, then sets the position from local 2D
 * coordinates or converts a world position into GUI space. OnDisable restores the recorded
 * alignment and overflow so per-use changes do not carry over to the next user.
 */
namespace Ord.Client
{
	using UnityEngine;
	
	public class CTextMarker : MonoBehaviour
	{
		private UILabel m_cLabel;
		private Color m_colLabel;
		private bool m_b3D;
		private Vector3 m_vPos;
		private bool m_bFlipNoText;
        private NGUIText.Alignment m_eOrgAlignment;
        private UILabel.Overflow m_eOrgOverflow;

		// アクセサ
		public UILabel Label { get { return m_cLabel; } }

		public virtual void Init(string sLabel, Color cColor, float fLabelScale, Vector3 vPos, float fZ, bool bIs3D)
		{
			// Init uses m_cLabel without a null check, so it relies on Awake having already cached
			// the label.
			this.ChangeDisplay(true);
			this.ChangeColor(cColor);
			this.ChangeLabel(sLabel, fLabelScale);
			this.gameObject.transform.localRotation = Quaternion.identity;
			m_cLabel.transform.localPosition = Vector3.zero;
			m_cLabel.transform.rotation = Quaternion.identity;
			m_cLabel.enabled = CDebugParam.Instance.Disp3DText;

			m_vPos = vPos;
			m_b3D = bIs3D;
			// Clearing this after ChangeDisplay(true) re-asserts that the marker is shown.
			m_bFlipNoText = false;
		}

        // 横揃えチェンジ
        public void ChangeAlignment(NGUIText.Alignment eAlignment)
        {
            if (m_cLabel != null)
            {
                m_cLabel.alignment = eAlignment;
            }
        }

        // Overflowチェンジ
        public void ChangeOverflow(UILabel.Overflow eOverflow)
        {
            if (m_cLabel != null)
            {
                m_cLabel.overflowMethod = eOverflow;
            }
        }

        // 位置を変更(3D空間)
        public void ChangePosition3D(Vector3 vPos, float fZ)
		{
			m_b3D = true;
			m_vPos = vPos;
		}

		// 位置を変更(2D空間)
		public void ChangePosition2D(Vector3 vPos)
		{
			m_b3D = false;
			m_vPos = vPos;
		}

		// 色を変更
		public void ChangeColor(Color cColor)
		{
			// 変化なし
			if (m_colLabel == cColor)
				return;

			m_colLabel = cColor;
			if (m_cLabel != null)
			{
				m_cLabel.color = m_colLabel;
			}
		}

		// Alpha値を更新
		public void ChangeAlpha(float fAlpha)
		{
			// Keeps the RGB of the last colour set. For example, if the last colour was (1,0,0,1),
			// fAlpha 0.5 gives (1,0,0,0.5).
			Color col = m_colLabel;
			col.a = fAlpha;

			ChangeColor(col);
		}

		// Labelを変更
		public void ChangeLabel(string sLabel, float fScale)
		{
			m_cLabel.text = sLabel;	// ラベルを変更
			m_cLabel.transform.localScale = new Vector3(fScale, fScale, fScale);	// 表示スケールを変更
		}
		public void ChangeLabel(string sLabel, Vector3 vScale)
		{
			m_cLabel.text = sLabel;	// ラベルを変更
			m_cLabel.transform.localScale = vScale;	// 表示スケールを変更
		}

		// アクティブ化・非アクティブ化
		public void ChangeDisplay(bool bDisplay)
		{
			// The stored flag is the inverse of bDisplay. It takes effect at the next
			// PositionUpdate, which disables the label even if it has text.
			m_bFlipNoText = !bDisplay;
		}

		// デプスの変更
		public void ChangeDepth(int iDepth)
		{
			m_cLabel.depth = iDepth;
		}

		public void Awake()
		{
			m_cLabel = this.gameObject.GetComponentInChildren<UILabel>();
			// Sets a default depth of 65, which ChangeDepth can later override.
			m_cLabel.depth = 65;

            // 元の状態を取得
            m_eOrgAlignment = m_cLabel.alignment;
            m_eOrgOverflow = m_cLabel.overflowMethod;
        }

        public void LateUpdate()
		{
			PositionUpdate();
		}

        // 位置を更新
        public void PositionUpdate()
        {
            // 表示
            if (m_cLabel.text.Length > 0 && m_bFlipNoText == false)
			{
				m_cLabel.enabled = CDebugParam.Instance.Disp3DText;
			}
			// 非表示
			else
			{
				m_cLabel.enabled = false;
			}

			if (m_b3D == false)
			{
				// In 2D mode the stored vector is used directly as the local position.
				this.gameObject.transform.localPosition = m_vPos;
			}
			else
			{
				// In 3D mode the world position is reconverted every frame, so the label keeps
				// following the point as the camera moves.
				this.gameObject.transform.position = CTool.WorldSpaceToGUISpace(m_vPos, 0f);
			}
		}

        public void OnDisable()
        {
            // 元の状態に戻す
            if (m_cLabel != null)
            {
                m_cLabel.alignment = m_eOrgAlignment;
                m_cLabel.overflowMethod = m_eOrgOverflow;
            }
        }
    }
}
