using UnityEngine;

namespace Ord.Client.Menu
{
	/// <summary>
	/// Limits of the deck edit table (the desk the collection is laid out on): its left-up corner
	/// (the Obj_TableAreaLeftUp marker), the right-down corner of the cards laid out, and its zoom scale. Sits on the table; the limits are static for the deck edit code.
	/// </summary>
	public class CTableMoveLimit : MonoBehaviour
	{
		public static Vector3 s_LeftUpLPos = Vector3.zero;
		public static Vector3 s_RightDownLPos = Vector3.zero;
		public static float s_fTableScale = 1f;

		/// <summary>True while a zoom of the table runs; the zoom is over once a rest scale is set.</summary>
		public static bool s_bDeskZoom = false;

		private static CTableMoveLimit s_cInstance;

		/// <summary>Table tint at rest and while held.</summary>
		public Color m_DefaultColor = Color.white;
		public Color m_ActColor = Color.white;

		private void Awake()
		{
			s_cInstance = this;
			for (Transform t = transform; t != null; t = t.parent)
			{
				Transform tLeftUp = t.FindChild("Obj_TableAreaLeftUp");
				if (tLeftUp != null)
				{
					s_LeftUpLPos = tLeftUp.localPosition;
					break;
				}
			}
		}

		/// <summary>
		/// Works out the right-down corner of iUnitNum cards laid out from the left-up corner, in rows
		/// of the current layout (4 columns enlarged, 8 reduced).
		/// </summary>
		public static void SetTableLimit(int iUnitNum)
		{
			int iColumn = CDeckEdit.s_bZoomDesk ? CDeckEdit.TABLELINE_MAX_ENLARGE : CDeckEdit.TABLELINE_MAX;
			int iRow = (iUnitNum + iColumn - 1) / iColumn;
			s_RightDownLPos = new Vector3(s_LeftUpLPos.x + iColumn * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X,
										  s_LeftUpLPos.y - (iRow + 1) * CDeckEdit.SORTINTERVAL_Y,
										  s_LeftUpLPos.z);
		}

		/// <summary>
		/// Records the table scale; reaching a rest scale (DESKSCALE_MAX or DESKSCALE_MIN) ends a zoom.
		/// </summary>
		public static void SetTableScale(float fScale)
		{
			s_fTableScale = fScale;
			if (fScale == CDeckEdit.DESKSCALE_MAX.x || fScale == CDeckEdit.DESKSCALE_MIN.x)
			{
				s_bDeskZoom = false;
			}
		}

		/// <summary>
		/// Tints the table while it is held.
		/// </summary>
		public static void SetTableAct(bool bAct)
		{
			SetColor(bAct);
		}

		public static void SetTableDefaultColor()
		{
			SetColor(false);
		}

		private static void SetColor(bool bAct)
		{
			if (s_cInstance == null)
			{
				return;
			}
			UIWidget cWidget = s_cInstance.GetComponent<UIWidget>();
			if (cWidget != null)
			{
				cWidget.color = bAct ? s_cInstance.m_ActColor : s_cInstance.m_DefaultColor;
			}
		}
	}
}
