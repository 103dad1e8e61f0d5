/*
 * Holds one set of debug shapes (point, line, circle, fan, rectangle and ellipse) placed in the
 * local space of a parent Transform, plus an optional pooled 3D text label. Each shape keeps its
 * own display flag, colour and local position. Its Set stores these and calls the marker's
 * SetDraw, which adds the marker to a static list shared by all markers. Draw hands the shape to
 * DebugPrims with the parent Transform. The circle, fan, rectangle and ellipse also answer XZ hit
 * tests for a world point, and Expand is added to their radius or size in both drawing and
 * testing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client
{
  /// <summary>
  /// 3D マーカー
  /// 他 3D コンポーネントに対して相対的なプリミティブとして使用できるDebug描画オブジェクト
  /// </summary>
  public class CPrimMarker
  {
    /// <summary>
    /// Frame for every shape's position. Draw, GetWorldPos and the hit tests all dereference it, so
    /// it must be set before they run.
    /// </summary>
    public Transform m_tParent = null;

    public CTextMarker Text = null;

    #region プリミティブ
    public class CPrimBase
    {
      public bool m_bDisplay = false;
      public CPrimMarker m_cParent;
      public Color m_Color = Color.white;
      public Vector3d m_vPos = Vector3d.zero;
      public CPrimBase()
      {
        m_bDisplay = false;
      }
      public void Init(CPrimMarker cParent)
      {
        m_cParent = cParent;
        Reset();
      }
      public void Set(bool bDisplay, Color Color, Vector3d vPos)
      {
        m_bDisplay = bDisplay;
        m_Color = Color;
        m_vPos = vPos;

        // Any Set, even with bDisplay false, registers the marker for drawing. Init must have run
        // first, or m_cParent is null.
        m_cParent.SetDraw();
      }
      public bool IsDisplay()
      {
        return m_bDisplay;
      }
      public virtual void Reset()
      {
        m_bDisplay = false;
      }
      public virtual void Draw()
      {
      }
      /// <summary>
      /// 親を考慮した XZ の World 座標を取得
      /// </summary>
      public virtual Vector3d GetWorldPos()
      {
        // Local Y is dropped to 0 before transforming, so the result follows the parent's position
        // and rotation but not m_vPos.y.
        return m_cParent.m_tParent.TransformPoint(new Vector3((float)m_vPos.x, 0, (float)m_vPos.z)).ToRoundDownXZ();
      }
      public virtual bool IsPointIntersectXZ(Vector3d vPos)
      {
        return false;
      }
    };

    /// <summary>
    /// 点
    /// </summary>
    [Serializable]
    public class CPrimPoint : CPrimBase
    {
      public double m_fScale;
      public CPrimPoint()
      {
      }
      public void Set(bool bDisplay, Color Color, Vector3d vPos, double fScale)
      {
        Set(bDisplay, Color, vPos);
        m_fScale = fScale;
      }
      public override void Draw()
      {
        if (!m_bDisplay)
        {
          return;
        }
        DebugPrims.DrawPoint(m_cParent.m_tParent, (Vector3)m_vPos, m_Color, (float)m_fScale);
      }
    }

    /// <summary>
    /// 線
    /// </summary>
    [Serializable]
    public class CPrimLine : CPrimBase
    {
      public Vector3d m_vEndPos;
      public CPrimLine()
      {
      }
      public void Set(bool bDisplay, Color Color, Vector3d vPos, Vector3d vEndPos)
      {
        Set(bDisplay, Color, vPos);
        m_vEndPos = vEndPos;
      }
      public override void Draw()
      {
        if (!m_bDisplay)
        {
          return;
        }
        DebugPrims.DrawLine(m_cParent.m_tParent, (Vector3)m_vPos, (Vector3)m_vEndPos, m_Color);
      }
    }
    /// <summary>
    /// 円
    /// </summary>
    [Serializable]
    public class CPrimCircle : CPrimBase
    {
      public double m_fRadius;
      public Vector3d m_vUp;
      public CPrimCircle()
      {
      }
      public void Set(bool bDisplay, Color Color, Vector3d vPos, Vector3d vUp, double fRadius)
      {
        Set(bDisplay, Color, vPos);
        m_fRadius = fRadius;
        m_vUp = vUp;
      }
      public double GetRadius()
      {
        return m_fRadius + m_cParent.Expand;
      }
      public override bool IsPointIntersectXZ(Vector3d vPos)
      {
        // Squared distances avoid a square root. The centre is taken in world space through
        // GetWorldPos, and a point exactly on the edge counts as inside.
        double fRadius = m_fRadius + m_cParent.Expand;
        if (GetWorldPos().sqDistanceXZ(vPos) > fRadius * fRadius)
        {
          return false;
        }
        return true;
      }
      public override void Draw()
      {
        if (!m_bDisplay)
        {
          return;
        }
        DebugPrims.DrawCircle(m_cParent.m_tParent, (Vector3)m_vPos, (Vector3)m_vUp, m_Color, (float)(m_fRadius + m_cParent.Expand));
      }
    }
    /// <summary>
    /// 扇形
    /// </summary>
    [Serializable]
    public class CPrimFan : CPrimBase
    {
      public double m_fAngle;
      public double m_fRadius;
      public bool m_bReverse = false; //反転フラグ
      public CPrimFan()
      {
      }
      public void Set(bool bDisplay, Color Color, Vector3d vPos, double fAngle, double fRadius, bool bReverse = false)
      {
        Set(bDisplay, Color, vPos);
        m_fAngle = fAngle;
        m_fRadius = fRadius;
        m_bReverse = bReverse;
      }
      public override bool IsPointIntersectXZ(Vector3d vTgtWorldPos)
      {
        // The target is brought into the parent's local space, where the fan's axis is local +Z,
        // or -Z when reversed.
        Vector3d vTgtPos = m_cParent.m_tParent.InverseTransformPoint((Vector3)vTgtWorldPos).ToRoundDownXZ();

        double fRadius = m_fRadius + m_cParent.Expand;
        double sqRadius = fRadius * fRadius;
        if (m_vPos.sqDistanceXZ(vTgtPos) > sqRadius)
        {
          return false;
        }

        // The dot product below is divided by the XZ length of this vector, so it can be compared
        // to a cosine.
        Vector3d vA = vTgtPos - m_vPos;

        //自分の前ベクトルとの内積
        double fLenXZ = Math.Sqrt(vA.x * vA.x + vA.z * vA.z);
        // A target at the apex gives a cosine of 0, which passes only for opening angles over
        // 180°.
        double fDot = fLenXZ > 0 ? Vector3d.forward.DotXZ(vA) / fLenXZ : 0;
        // m_fAngle is the full opening in degrees; half of it is converted to radians by π/180.
        // Example: angle 90 gives fRange ≈ 0.707. A local offset (0.5, 0, 1) has cosine ≈ 0.894
        // and is inside, while (1, 0, 1) gives exactly 0.707 and fails the strict test.
        double fRange = Mathd.Cos((m_fAngle * 0.5) * 0.01745329);
        if (m_bReverse) fDot = -fDot; //反転フラグ

        //コサインｘのグラフを見て、判定するに適した実数値の事だと思う
        if (fDot > fRange)
        {
          return true;
        }
        return false;
      }
      public override void Draw()
      {
        if (!m_bDisplay)
        {
          return;
        }
        DebugPrims.DrawFan(m_cParent.m_tParent, (Vector3)m_vPos, (float)m_fAngle, m_Color, (float)(m_fRadius + m_cParent.Expand), m_bReverse);
      }
    }
    /// <summary>
    /// 矩形
    /// </summary>
    [Serializable]
    public class CPrimRectangle : CPrimBase
    {
      public double m_fWidth;
      public double m_fHeight;
      public CPrimRectangle()
      {
      }
      public void Set(bool bDisplay, Color Color, Vector3d vPos, double fWidth, double fHeight)
      {
        Set(bDisplay, Color, vPos);
        m_fWidth = fWidth;
        m_fHeight = fHeight;
      }
      public override void Draw()
      {
        if (!m_bDisplay)
        {
          return;
        }
        double width = m_fWidth + m_cParent.Expand;
        double height = m_fHeight + m_cParent.Expand;
        DebugPrims.DrawRectangle(m_cParent.m_tParent, (Vector3)m_vPos, m_Color, (float)width, (float)height);
      }
      public override bool IsPointIntersectXZ(Vector3d vTgtWorldPos)
      {
        Vector3d vTgtPos = m_cParent.m_tParent.InverseTransformPoint((Vector3)vTgtWorldPos).ToRoundDownXZ();

        // Width spans local X and height spans local Z around m_vPos, with inclusive edges.
        // Example: width 2, height 4 and Expand 0.5 accept x within m_vPos.x ± 1.25 and z within
        // m_vPos.z ± 2.25.
        double dWidth = m_fWidth + m_cParent.Expand;
        double dHeight = m_fHeight + m_cParent.Expand;
        if (vTgtPos.x < m_vPos.x - dWidth * 0.5f)
        {
          return false;
        }
        if (vTgtPos.x > m_vPos.x + dWidth * 0.5f)
        {
          return false;
        }
        if (vTgtPos.z < m_vPos.z - dHeight * 0.5f)
        {
          return false;
        }
        if (vTgtPos.z > m_vPos.z + dHeight * 0.5f)
        {
          return false;
        }
        return true;
      }
    }
    /// <summary>
    /// 楕円
    /// </summary>
    [Serializable]
    public class CPrimEllipse : CPrimBase
    {
      public double m_fWidth;
      public double m_fHeight;
      public CPrimEllipse()
      {
      }
      public void Set(bool bDisplay, Color Color, Vector3d vPos, double fWidth, double fHeight)
      {
        Set(bDisplay, Color, vPos);
        m_fWidth = fWidth;
        m_fHeight = fHeight;
      }
      public override void Draw()
      {
        if (!m_bDisplay)
        {
          return;
        }
        double width = m_fWidth + m_cParent.Expand;
        double height = m_fHeight + m_cParent.Expand;
        DebugPrims.DrawEllipse(m_cParent.m_tParent, (Vector3)m_vPos, m_Color, (float)width, (float)height);
      }
      public override bool IsPointIntersectXZ(Vector3d vWorldPos)
      {
        Vector3d vLocalPos = m_cParent.m_tParent.InverseTransformPoint((Vector3)vWorldPos).ToRoundDownXZ();

        //0までの距離で計算すると半径になる->半径を楕円のスケールに合わせて更新
        double fCrossWidth;
        double dEllipseWith = m_fWidth + m_cParent.Expand;
        double dElliseHeight = m_fHeight + m_cParent.Expand;
        // The shorter axis is stretched by the axis ratio, turning the test into a circle whose
        // radius is the longer size. Example: width 4, height 2 doubles a z offset of 1 to 2,
        // which lies within radius 4.
        if (dEllipseWith > dElliseHeight)
        {
          //Width の方が長いので、Height を 1.0 にスケール
          vLocalPos.z = m_vPos.z + (vLocalPos.z - m_vPos.z) * (dEllipseWith / dElliseHeight);
          fCrossWidth = dEllipseWith;
        }
        else
        {
          //Height の方が長いので、Width を 1.0 にスケール
          vLocalPos.x = m_vPos.x + (vLocalPos.x - m_vPos.x) * (dElliseHeight / dEllipseWith);
          fCrossWidth = dElliseHeight;
        }

        //逆引いて親行列で点の位置を戻す
        Vector3d vTransLocalPos = m_cParent.m_tParent.TransformPoint((Vector3)vLocalPos).ToRoundDownXZ();

        // Boundary points count as inside, as with the circle.
        if (GetWorldPos().sqDistanceXZ(vTransLocalPos) > fCrossWidth * fCrossWidth)
        {
          return false;
        }
        return true;
      }
    }
    #endregion

    /// <summary>
    /// Markers whose shapes have been Set; the list is shared by all instances and holds a
    /// reference to each.
    /// </summary>
    static List<CPrimMarker> s_lsDraw = new List<CPrimMarker>();
    public void SetText(bool bDisplay, string sLabel, Color cColor, double fScale)
    {
      if (Text == null)
      {
        // The label is spawned on first use from the "TextMarker" prefab under the 3D GUI text
        // root, then reused until TurnOffText despawns it.
        Text = CPrefabLoader.Instance.Spawn("TextMarker", Vector3.zero, Quaternion.identity, Menu.CMenuMan.Instance.TRootGUI3DText).GetComponentInChildren<CTextMarker>();
      }
      if (Text)
      {
        if (bDisplay)
        {
          // Each displaying call reinitialises the label at the parent's current world position.
          Text.Init(sLabel, cColor, (float)fScale, m_tParent.position, 0f, true);
        }
        else
        {
          Text.ChangeDisplay(false);
        }
      }
    }
    public void TurnOffText()
    {
      if (Text != null)
      {
        CPrefabLoader.Instance.Despawn(Text.transform);
        // Clearing the reference makes the next SetText spawn a fresh label.
        Text = null;
      }
    }

    /// <summary>
    /// Extra size added to the radii and sizes of shapes; AllReset puts it back to 0.
    /// </summary>
    double fExpand = 0;
    public double Expand
    {
      get
      {
        return fExpand;
      }
      set
      {
        fExpand = value;
      }
    }

    public CPrimPoint Point = new CPrimPoint();
    public CPrimLine Line = new CPrimLine();
    public CPrimCircle Circle = new CPrimCircle();
    public CPrimFan Fan = new CPrimFan();
    public CPrimRectangle Rectangle = new CPrimRectangle();
    public CPrimEllipse Ellipse = new CPrimEllipse();
    /// <summary>
    ///  初期化
    /// </summary>
    public CPrimMarker(Transform tParent)
    {
      m_tParent = tParent;
      AllReset();
    }
    public void AllReset()
    {
      // Init rebinds each shape to this marker and hides it. The label is then despawned and
      // Expand zeroed, but the marker stays in the draw list.
      Point.Init(this); 
      Line.Init(this); 
      Circle.Init(this); 
      Fan.Init(this); 
      Rectangle.Init(this); 
      Ellipse.Init(this); 
      TurnOffText();
      fExpand = 0;
    }
    ~CPrimMarker()
    {
      ClearDraw();
    }
    #region 描画
    public void SetDraw()
    {
      // The Contains check keeps each marker in the list once, however many of its shapes are Set.
      if (!s_lsDraw.Contains(this))
      {
        s_lsDraw.Add(this);
      }
    }
    public void ClearDraw()
    {
      // Only a registered marker is reset here; an unregistered one is left as it is.
      if (s_lsDraw.Contains(this))
      {
        AllReset();
        s_lsDraw.Remove(this);
      }
    }
    #endregion
  }
}
