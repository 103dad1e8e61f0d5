using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Render
{
	/// <summary>
	/// A march line along a party's route, drawn by the LineRenderer on the same object. The sub line
	/// (the route being walked) leaves out the part already done.
	/// </summary>
	public class CRenderMarchLine : MonoBehaviour
	{
		private Vector3[] m_pvPoint = new Vector3[0];
		private float m_fDoneRate;
		private bool m_bSubMarchLine;
		private bool m_bVisible;

		public void SetSubMarchLineMode(bool bSub)
		{
			m_bSubMarchLine = bSub;
		}

		/// <summary>
		/// Empties the line and shows it again.
		/// </summary>
		public void InitMarchLine()
		{
			m_pvPoint = new Vector3[0];
			m_fDoneRate = 0f;
			m_bVisible = true;
			Draw();
		}

		public void SetDestinationPoint(Vector3[] pvPoint)
		{
			m_pvPoint = (Vector3[])pvPoint.Clone();
			m_bVisible = true;
			Draw();
		}

		/// <summary>
		/// The line's width: the LineRenderer here draws nothing and holds no width.
		/// </summary>
		public void SetWidth(float fWidth)
		{
		}

		/// <summary>
		/// The line's colour: the LineRenderer here draws nothing and holds no colour.
		/// </summary>
		public void SetColor(Color color)
		{
		}

		/// <summary>
		/// The part of the route walked (0 to 1); the sub line starts after it.
		/// </summary>
		public void SetDoneRate(float fRate)
		{
			m_fDoneRate = Mathf.Clamp01(fRate);
			Draw();
		}

		public void HideLine()
		{
			m_bVisible = false;
			Draw();
		}

		/// <summary>
		/// The points drawn: the whole route, or for the sub line the route after the done part.
		/// </summary>
		private List<Vector3> VisiblePoints()
		{
			List<Vector3> lsPoint = new List<Vector3>(m_pvPoint);
			if (!m_bSubMarchLine || lsPoint.Count < 2 || m_fDoneRate <= 0f)
			{
				return lsPoint;
			}
			float fTotal = 0f;
			for (int i = 1; i < lsPoint.Count; i++)
			{
				fTotal += Vector3.Distance(lsPoint[i - 1], lsPoint[i]);
			}
			float fSkip = fTotal * m_fDoneRate;
			while (lsPoint.Count >= 2)
			{
				float fSeg = Vector3.Distance(lsPoint[0], lsPoint[1]);
				if (fSkip < fSeg)
				{
					lsPoint[0] = Vector3.Lerp(lsPoint[0], lsPoint[1], fSeg > 0f ? fSkip / fSeg : 0f);
					break;
				}
				fSkip -= fSeg;
				lsPoint.RemoveAt(0);
			}
			return lsPoint;
		}

		private void Draw()
		{
			LineRenderer cLine = GetComponent<LineRenderer>();
			if (cLine == null)
			{
				return;
			}
			List<Vector3> lsPoint = VisiblePoints();
			cLine.enabled = m_bVisible && lsPoint.Count >= 2;
			cLine.SetVertexCount(lsPoint.Count);
			for (int i = 0; i < lsPoint.Count; i++)
			{
				cLine.SetPosition(i, lsPoint[i]);
			}
		}
	}
}
