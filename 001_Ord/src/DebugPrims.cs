using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug drawing of primitives given in a parent's local space, as GL lines in world space.
/// </summary>
public static class DebugPrims
{
	/// <summary>Segments of a circle or an ellipse.</summary>
	private const int CIRCLE_SEGMENT = 32;

	private static void Lines(Transform tParent, IList<Vector3> lvPoint, bool bClose)
	{
		GL.Begin(GL.LINES);
		int iCount = bClose ? lvPoint.Count : lvPoint.Count - 1;
		for (int i = 0; i < iCount; i++)
		{
			GL.Vertex(tParent.TransformPoint(lvPoint[i]));
			GL.Vertex(tParent.TransformPoint(lvPoint[(i + 1) % lvPoint.Count]));
		}
		GL.End();
	}

	/// <summary>
	/// Points on an ellipse around vCenter with the half axes vAxisA and vAxisB, from fFrom to fTo
	/// degrees.
	/// </summary>
	private static List<Vector3> Arc(Vector3 vCenter, Vector3 vAxisA, Vector3 vAxisB, float fFrom, float fTo)
	{
		List<Vector3> lvPoint = new List<Vector3>();
		for (int i = 0; i <= CIRCLE_SEGMENT; i++)
		{
			float fRad = Mathf.Lerp(fFrom, fTo, (float)i / CIRCLE_SEGMENT) * Mathf.Deg2Rad;
			lvPoint.Add(vCenter + vAxisA * Mathf.Sin(fRad) + vAxisB * Mathf.Cos(fRad));
		}
		return lvPoint;
	}

	public static void DrawPoint(Transform tParent, Vector3 vPos, Color color, float fScale)
	{
		float fHalf = fScale * 0.5f;
		DrawLine(tParent, vPos - Vector3.right * fHalf, vPos + Vector3.right * fHalf, color);
		DrawLine(tParent, vPos - Vector3.up * fHalf, vPos + Vector3.up * fHalf, color);
		DrawLine(tParent, vPos - Vector3.forward * fHalf, vPos + Vector3.forward * fHalf, color);
	}

	public static void DrawLine(Transform tParent, Vector3 vFrom, Vector3 vTo, Color color)
	{
		Lines(tParent, new Vector3[] { vFrom, vTo }, false);
	}

	public static void DrawLineList(Transform tParent, List<Vector3> lvPoint, Color color)
	{
		if (lvPoint.Count >= 2)
		{
			Lines(tParent, lvPoint, false);
		}
	}

	/// <summary>
	/// A line from vPos along vDir, fLength long, with a head.
	/// </summary>
	public static void DrawArrow(Transform tParent, Vector3 vPos, Vector3 vDir, Color color, float fLength)
	{
		Vector3 vEnd = vPos + vDir.normalized * fLength;
		Vector3 vSide = Vector3.Cross(vDir.normalized, Vector3.up) * fLength * 0.2f;
		Vector3 vBack = -vDir.normalized * fLength * 0.2f;
		DrawLine(tParent, vPos, vEnd, color);
		DrawLine(tParent, vEnd, vEnd + vBack + vSide, color);
		DrawLine(tParent, vEnd, vEnd + vBack - vSide, color);
	}

	/// <summary>
	/// A circle around vPos in the plane square to vUp.
	/// </summary>
	public static void DrawCircle(Transform tParent, Vector3 vPos, Vector3 vUp, Color color, float fRadius)
	{
		Vector3 vAxisA = Vector3.Cross(vUp, Vector3.forward);
		if (vAxisA.sqrMagnitude < 1e-6f)
		{
			vAxisA = Vector3.Cross(vUp, Vector3.right);
		}
		vAxisA = vAxisA.normalized * fRadius;
		Vector3 vAxisB = Vector3.Cross(vAxisA, vUp).normalized * fRadius;
		Lines(tParent, Arc(vPos, vAxisA, vAxisB, 0f, 360f), false);
	}

	/// <summary>
	/// A fan of fAngle degrees facing +Z (-Z when bReverse) on the XZ plane.
	/// </summary>
	public static void DrawFan(Transform tParent, Vector3 vPos, float fAngle, Color color, float fRadius, bool bReverse)
	{
		float fSign = bReverse ? -1f : 1f;
		List<Vector3> lvPoint = Arc(vPos, Vector3.right * fRadius * fSign, Vector3.forward * fRadius * fSign, -fAngle * 0.5f, fAngle * 0.5f);
		lvPoint.Insert(0, vPos);
		Lines(tParent, lvPoint, true);
	}

	/// <summary>
	/// A fWidth by fHeight rectangle centred on vPos on the XZ plane.
	/// </summary>
	public static void DrawRectangle(Transform tParent, Vector3 vPos, Color color, float fWidth, float fHeight)
	{
		float fX = fWidth * 0.5f;
		float fZ = fHeight * 0.5f;
		Lines(tParent, new Vector3[]
		{
			vPos + new Vector3(-fX, 0f, -fZ),
			vPos + new Vector3(fX, 0f, -fZ),
			vPos + new Vector3(fX, 0f, fZ),
			vPos + new Vector3(-fX, 0f, fZ),
		}, true);
	}

	/// <summary>
	/// An ellipse around vPos on the XZ plane with the half axes fWidth (X) and fHeight (Z).
	/// </summary>
	public static void DrawEllipse(Transform tParent, Vector3 vPos, Color color, float fWidth, float fHeight)
	{
		Lines(tParent, Arc(vPos, Vector3.right * fWidth, Vector3.forward * fHeight, 0f, 360f), false);
	}
}
