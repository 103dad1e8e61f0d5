/*
 * Shows a destination flag and a march line along a path, plus an optional second march line whose
 * points, width, colour and done rate are set separately. Awake finds the child objects by name
 * when the inspector fields are empty, and hides the flag. SetDestinationPoint moves the flag to
 * the target, shows it, and hands the path to the main line. Update then hides the flag once the
 * shared CRenderData.DestinationData.m_Length drops to zero or below. The sub-line methods do
 * nothing when no sub line was found, and ResetData returns everything to the arrived, hidden
 * state.
 */
using UnityEngine;
using Ord.Client.Render.Data;

namespace Ord.Client.Render {
	public class CDestinationPointController : MonoBehaviour 
    {
        public GameObject m_DestinationPointFlagObject;

        public CRenderMarchLine m_MarchLine;
        public CRenderMarchLine m_SubMarchLine;

        /// <summary>
        /// Starts true so that Update does nothing until SetDestinationPoint sets it false; it goes
        /// back to true on arrival or through ResetData.
        /// </summary>
        private bool m_isArriveDestination = true;

		void Awake ()
		{
            if (m_DestinationPointFlagObject == null)
            {
                // The result is used without a null check, so a missing field needs a child named
                // DestinationPointFlag.
                m_DestinationPointFlagObject = transform.FindChild("DestinationPointFlag").gameObject;
            }

            m_DestinationPointFlagObject.SetActive(false);

            if (m_MarchLine == null)
            {
                m_MarchLine = transform.FindChild("DestinationTrail").GetComponent<CRenderMarchLine>();
                // Only a line found by name is put into non-sub mode; a line assigned in the
                // inspector keeps its own mode.
                m_MarchLine.SetSubMarchLineMode(false);
            }

            // The sub march line is optional. Every method that uses it checks for null.
            if (m_SubMarchLine == null)
            {
                if (transform.FindChild("SubMarchLine") != null)
                {
                    m_SubMarchLine = transform.FindChild("SubMarchLine").GetComponent<CRenderMarchLine>();
                    m_SubMarchLine.SetSubMarchLineMode(true);
                }
            }
		}

        void Start()
        {
            
        }

        public void ResetData()
        {
            m_isArriveDestination = true;

            m_DestinationPointFlagObject.SetActive(false);

            if (m_SubMarchLine != null)
            {
                m_SubMarchLine.InitMarchLine();
                // The sub line is re-initialised before it is hidden, so it starts from a fresh
                // state the next time points are set.
                HideSubMarchLine();
            }
        }

        void Update()
        {
            // 行き先ポイント
            if(!m_isArriveDestination)
            {
                // Arrival is read from shared render data rather than from this object, so the
                // flag hides as soon as that remaining length reaches zero or less.
                if(CRenderData.DestinationData.m_Length <= 0f)
                {
                    m_isArriveDestination = true;
                    m_DestinationPointFlagObject.SetActive(false);
                }
            }
        }

        public void SetDestinationPoint(Vector3[] posArray, Vector3 toPos)
        {
            m_DestinationPointFlagObject.transform.position = toPos;
            // The main line is initialised only when the flag was hidden, so repeated calls during
            // one trip keep the line's state and only replace its points.
            if(!m_DestinationPointFlagObject.activeSelf)
            {
                m_DestinationPointFlagObject.SetActive(true);
                m_MarchLine.InitMarchLine();
            }

            m_isArriveDestination = false;
            m_MarchLine.SetDestinationPoint(posArray);
        }

        public void SetMarchLineWidth(float width)
        {
            if(m_MarchLine != null)
            {
                m_MarchLine.SetWidth(width);
            }
        }

        public void SetSubMarchLineWidth(float width)
        {
            if (m_SubMarchLine != null)
            {
                m_SubMarchLine.SetWidth(width);
            }
        }

        public void SetSubMarchLineColor(Color color)
        {
            if (m_SubMarchLine != null)
            {
                m_SubMarchLine.SetColor(color);
            }
        }

        public void SetSubMarchLinePoint(Vector3[] posArray)
        {
            if (m_SubMarchLine != null)
            {
                // Unlike the main line, the sub line is re-initialised on every call.
                m_SubMarchLine.InitMarchLine();
                m_SubMarchLine.SetDestinationPoint(posArray);
            }
        }

        public void SetSubMarchLineDoneRate(float rate)
        {
            if (m_SubMarchLine != null)
            {
                m_SubMarchLine.SetDoneRate(rate);
            }
        }

        public void HideSubMarchLine()
        {
            if (m_SubMarchLine != null)
            {
                m_SubMarchLine.HideLine();
            }
        }
	}
}
