/*
 * Moves a unit along a NavMesh route by arc length and feeds that route to the march-line
 * renderer. The agent never drives itself: it is switched on only long enough to compute a path,
 * warp or apply Move, then switched off again. SetPath turns the path corners into m_lsLines and
 * the segment lengths into m_lsDist. ForwardFCUpdate advances m_fCurrent along those segments each
 * frame, DrawPath snapshots the points still ahead into m_pvCurLines, and UpdatePath pushes them,
 * with any snapshot taken by CopyCurPath, to CRenderManager. Init must run first because it
 * allocates the lists and arrays that every other method reads.
 */
using UnityEngine;
using Ord.Client.Network;
using Ord.Client.Render;
using Ord.Client.Menu;
using System.Collections.Generic;
using System;

namespace Ord.Client.Battle
{ 
	public class CPathMove
	{
		//! NavMeshAgentコンポーネント.
		public NavMeshAgent m_cNaviAgent;
		/// <summary>
		/// Cached agent transform, set in Init; SetPath and Warp place it at the start point before
		/// a path is calculated.
		/// </summary>
		private Transform m_tNaviAgent;

		//! NavMeshPathコンポーネント.
		public NavMeshPath m_cNaviPath;

		//! NavMeshHit構造体.
		public NavMeshHit m_cNaviHit;

		//! 開始地点.
		public Vector3d m_vStartPos;

		//! 終点.
		public Vector3d m_vEndPos;

		//! 現在位置.
		public Vector3d m_vCurrentPos;

		//! 前回座標.
		public Vector3d m_vLastPos;

		//! 走ってる方向.
		public Vector3d m_vMoveDir;

		//! 道順上の現在位置(XZ平面の言葉でいうと距離). 曲がり角ができたときは、曲がり角のところを通りません.
		public double m_fCurrent;

		//! NavMeshPathの全長.
		public double m_fPathAllLength;

		//! 0～1の経路の経過割合.
		public double m_fProgress;

		/// <summary>
		/// Fraction of the route to draw, set in UpdatePath as the remaining fraction plus a short
		/// lookahead, capped at 1.
		/// </summary>
		public double m_fDispLength;
		/// <summary>
		/// Cumulative XZ distance added by ForwardFCUpdate; only Init resets it.
		/// </summary>
		public double m_fWalkingDistMeter;

		/// <summary>
		/// m_fRotDeg follows the actual frame-to-frame movement, while m_fNowAngle is the XZ
		/// heading of the segment the unit is currently on.
		/// </summary>
		public double m_fRotDeg;
		public double m_fNowAngle;

		//! NavMeshPathの分割線群.
		private List<Vector3d> m_lsLines;
		//! NavMeshPathの辺の長さで、要素数はm_lsLinesより1つ分少ない値を持ちます.
		private List<double> m_lsDist;

		// Windows版の速度低下対策でローカルの行軍ルートを映す時にキャッシュする変数

		//! 今見てる分割線群.
		private Vector3d[] m_pvCurLines;

		//! 部隊移動線を映す.
		private bool m_bOldLine;
		//! 部隊移動線(古い).
		private Vector3d[] m_pvOldLines;
		//! 部隊移動線の1(古い)の表示長さ.
		private double m_fOldLineDispLength;
		//! 部隊移動線の1(古い)の全長.
		public double m_fOldAllLength;
		//! 部隊移動線の1(古い)の進行度.
		public double m_fOldProgress;

		//! 「マーチ表示(DestinationLine3D/MarchingLine)」の点設定のキャッシュ.
		private Vector3d[] m_pvDispLineCache;
		//! 「マーチ表示(SubMarchLine3D/SubMarchingLine)」の点設定のキャッシュ.
		private Vector3d[] m_pvOldLineCache;

		//! 部隊がまっすぐ走っているときは1～0.999999位に、ぐにゃぐにゃはしってると0.5～0.6とかになる.
		public double m_fLastDot;

		//! コンストラクタ.
		public CPathMove() 
		{
		}

		//! 初期化.
		public void Init(NavMeshAgent cAgent, Vector3d vPos, double fRot) 
		{
			m_cNaviPath = new NavMeshPath ();
			m_cNaviHit = new NavMeshHit ();
			
			m_lsDist = new List<double>();
			m_lsLines = new List<Vector3d>();

			m_pvCurLines = new Vector3d[0];

			m_pvOldLines = new Vector3d[0];

			m_pvDispLineCache = new Vector3d[0];
			m_pvOldLineCache = new Vector3d[0];

			// The agent gets zero speed, no avoidance and is disabled at the end, so it only
			// changes position through this class's explicit calls.
			m_cNaviAgent = cAgent;
			m_cNaviAgent.enabled = true;
			m_cNaviAgent.speed = 0.0f;
			m_cNaviAgent.angularSpeed = 0.0f;
			m_cNaviAgent.radius = 2.5f;
			m_cNaviAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
			m_cNaviAgent.avoidancePriority = 99;

			// 初期位置を格納する
			m_cNaviAgent.transform.position = Vector3d.ToF(vPos);
			// Warp snaps the agent onto the NavMesh at the start point, and turning off
			// updatePosition/updateRotation keeps later enable toggles from moving the transform.
			m_cNaviAgent.Warp(Vector3d.ToF(vPos));
			m_cNaviAgent.Stop();
			m_cNaviAgent.updatePosition = false;
			m_cNaviAgent.updateRotation = false;
			m_cNaviAgent.enabled = false;
			m_tNaviAgent = m_cNaviAgent.transform;
			m_cNaviPath.ClearCorners();

			// All four positions are equal, so the first LastMoveStep is zero.
			m_vStartPos = m_vCurrentPos = m_vLastPos = m_vEndPos = vPos;
			m_vMoveDir = Vector3d.zero;
			m_fCurrent = 0.0;
			m_fProgress = 0.0;
			m_fPathAllLength = 0.0;
			m_fDispLength = 0.0;
			m_fWalkingDistMeter = 0.0;
			m_fNowAngle = m_fRotDeg = fRot;
			m_vMoveDir = CMath.DegtoVec3(m_fRotDeg);

			m_lsDist.Clear();
			m_lsLines.Clear();

			m_bOldLine = false;
			m_fOldLineDispLength = 0.0;
			m_fOldAllLength = 0.0;

			
			// おまじないパス
			this.SetPath(vPos, vPos, true);
			// Base speed 1 means the per-frame step in ForwardFCUpdate is fMoveSpeed times
			// 0.033333.
			this.SetSpeed(1.0);
		}

		//! クラス破棄時の初期化.
		public void Clear() 
		{
			// After this, any call that uses m_cNaviAgent needs Init to run again.
			m_cNaviAgent = null;
			m_lsDist.Clear();
			m_lsLines.Clear();
			m_bOldLine = false;
			m_fOldLineDispLength = 0.0;
		}

		public void SetSpeed(double fMoveSpeed)
		{
			m_cNaviAgent.speed = (float)fMoveSpeed;
			m_cNaviAgent.angularSpeed = 0;
		}

		public double GetSpeed()
		{
			return m_cNaviAgent.speed;
		}

		public void AddForce(Vector3d vVelocity)
		{
			// With the NoNaviMesh debug flag set, NavMesh work is skipped entirely.
			if (CDebugParam.Instance.NoNaviMesh) {
				return;
			}
			// Position updates are switched on only for this Move, so the agent and its transform
			// are displaced under NavMesh constraints. m_vCurrentPos is not changed here.
			m_cNaviAgent.enabled = true;
			m_cNaviAgent.updatePosition = true;
			m_cNaviAgent.updateRotation = true;
			m_cNaviAgent.Move(Vector3d.ToF(vVelocity));
			m_cNaviAgent.updatePosition = false;
			m_cNaviAgent.updateRotation = false;
			m_cNaviAgent.enabled = false;
		}

		private bool CheckStep(Vector3d vPos)
		{
			NavMeshHit vHit;
			// Area mask -1 searches all areas. The result is kept in m_cNaviHit, which SetPath
			// reads to decide whether to snap the destination.
			NavMesh.FindClosestEdge(Vector3d.ToF (vPos), out vHit, -1);
			if (vHit.hit == true) {
				m_cNaviHit = vHit;
				return true;
			}
			// Only the hit flag is cleared; the other fields keep their previous values.
			m_cNaviHit.hit = false;
			return false;
		}

		//! パスを現在進行中のパスの状態で記録.
		public void CopyCurPath()
		{				
			if (m_lsLines.Count > 0) {
				// 部隊移動線を映す.
				m_bOldLine = true;
				// ToArray takes a separate array, so replacing m_lsLines in SetPath does not alter
				// the snapshot.
				m_pvOldLines = m_lsLines.ToArray ();
				m_fOldLineDispLength = m_fDispLength;
				m_fOldAllLength = m_fPathAllLength;
				m_fOldProgress = m_fProgress;
			} else {
				m_bOldLine = false;
			}
		}

		//! パスをセット（フィールドの進行度未章のジャンプにも使う） vStartPos:開始地点 vEndPos:終点 bReCalc:パスを更新するか？.
		public bool SetPath(Vector3d vStartPos, Vector3d vEndPos, bool bReCalc, bool bIsLocal = false)
		{
			if (CDebugParam.Instance.NoNaviMesh) {
				return false;
			}
			// 同じ場所へはリクエストしない.
			if (bReCalc == false && m_cNaviPath.corners.Length >= 2) {
				// Without a forced recalculation, an existing path whose end lies within near-zero
				// distance of the requested end is kept, and false is returned.
				Vector3d vend = vEndPos - this.m_vEndPos;
				if (CMath.IsInfiniteZero (vend.sqrMagnitude)) {
					return false;
				}
			}

			// The transform is reset and moved to vStartPos so that CalculatePath starts from
			// there.
			m_tNaviAgent.localPosition = UnityEngine.Vector3.zero;
			m_tNaviAgent.localRotation = UnityEngine.Quaternion.identity;
			m_tNaviAgent.position = Vector3d.ToF(vStartPos);

			m_cNaviAgent.enabled = true;

			// When the last CheckStep found an edge and area bit 8 is clear, the end point is
			// snapped to the nearest NavMesh point within 10 units. If none is found, the end
			// becomes the start.
			if (m_cNaviHit.hit == true && (m_cNaviHit.mask & 8) <= 0) {
				NavMeshHit vHit;
				if (NavMesh.SamplePosition (Vector3d.ToF(vEndPos), out vHit, 10, -1)) {
					vEndPos = new Vector3d (vHit.position);
				} else {
					vEndPos = vStartPos;
				}
			}

			// 道なり情報を計算.
			m_cNaviPath.ClearCorners ();
			// The agent is stopped and disabled right after the path is calculated, so it never
			// advances along the path itself.
			m_cNaviAgent.SetDestination(Vector3d.ToF(vEndPos));
			m_cNaviAgent.CalculatePath(Vector3d.ToF(vEndPos), m_cNaviPath);
			m_cNaviAgent.Stop();
			m_cNaviAgent.enabled = false;

			// With fewer than two corners the previous positions and segment lists stay, but
			// DrawPath and DebugDrawPath now return early.
			if (m_cNaviPath.corners.Length < 2) {
				// 動けない場合は何もしない.
				return false;
			}

			// 終着点.
			m_vLastPos = this.m_vCurrentPos;
			m_vCurrentPos = m_vStartPos = vStartPos;

			// 水上陸上に関らず、指定された所へ到達できる場所があれば移動させる.			
			if (m_cNaviHit.hit == true && (m_cNaviHit.mask & 8) <= 0) {
				// In the snapped case the end is the last corner actually reached, not the
				// requested point.
				m_vEndPos = new Vector3d(m_cNaviPath.corners[m_cNaviPath.corners.Length-1]);
			} else {
				m_vEndPos = vEndPos;
			}

			// The snapshot is taken before the lists are replaced, so the old line shows the
			// previous route.
			if (bIsLocal == true) {
				CopyCurPath ();
			}

			m_fCurrent = 0.0;
			m_fProgress = 0.0;
			m_fPathAllLength = 0.0;
			m_fDispLength = 0.0;

			m_lsDist = new List<double>();
			m_lsLines = new List<Vector3d>();

			if (m_cNaviPath.corners.Length >= 2) 
			{
				for (int i = 0 ; i < m_cNaviPath.corners.Length - 1; i++) 
				{
					// For corners (0,0,0), (3,0,4), (3,0,10) this gives lengths 5 and 6 and a
					// total of 11. m_lsDist always holds one fewer element than m_lsLines.
					double dist = Vector3d.Distance(new Vector3d(m_cNaviPath.corners[i]), new Vector3d(m_cNaviPath.corners[i+1]));
					m_fPathAllLength += dist;
					m_lsDist.Add(dist);
				}

				for (int i = 0; i < m_cNaviPath.corners.Length; i++) 
				{
					m_lsLines.Add (new Vector3d (m_cNaviPath.corners [i]));
				}
			
				if (bIsLocal == true) {
					CPartyAgent local = CPartyAgent.GetLocalPlayer();
					if (local != null) {
						// Dot product of the local player's forward vector with the XZ direction
						// of the first segment: it is 1 when the path starts straight ahead and -1
						// when it starts straight behind.
						m_fLastDot = Vector3d.Dot (
							new Vector3d(local.m_tTransform.forward),
							CMath.NormalizeXZ (
								new Vector3d(m_cNaviPath.corners[1]) - 
								new Vector3d(m_cNaviPath.corners[0])));
					}
				}
			}

			return true;
		}

		//! 現在のパスを画面に描かないように指示
		public void ClearPath()
		{
			// Only the drawn lines are cleared here; m_cNaviPath keeps its corners.
			m_lsLines.Clear ();

			CRenderManager.UpdateDestinationLineLength(0.0f);
			CRenderManager.HideSubMarchLine ();

			m_bOldLine = false;
			m_fOldLineDispLength = 0;
		}

		public void DebugDrawPath(Color col)
		{
			if (m_cNaviPath.corners.Length < 2) return;

			List<Vector3> points = new List<Vector3>();

			float d = (float)m_fCurrent;
			points.Add(Vector3d.ToF(m_vCurrentPos));

			// Same corner-skipping walk as in DrawPath, using float precision.
			int id = 0;
			while (id < m_lsDist.Count)
			{
				d -= (float)m_lsDist[id];
				id++;
				if (d <= 0.0f) break;
			}

			for (; id < m_lsLines.Count; id++)
			{
				points.Add(Vector3d.ToF(m_lsLines[id]));
				
				DebugPrims.DrawPoint(CMenuMan.Instance.RootTrs, Vector3d.ToF(m_lsLines[id]), col, 2.0f);
			}
			
			DebugPrims.DrawLineList(CMenuMan.Instance.RootTrs, points, col);
			DebugPrims.DrawPoint(CMenuMan.Instance.RootTrs, Vector3d.ToF(m_vCurrentPos), col, 5.0f);
			DebugPrims.DrawPoint(CMenuMan.Instance.RootTrs, Vector3d.ToF(m_vEndPos), col, 7.0f);
		}

		//! 現在位置から先の経路点を表示用に記録.
		public void DrawPath(bool bGL, Vector3d vDispPos)
		{
			if (m_cNaviPath.corners.Length < 2) {
				return;
			}

			List<Vector3d> points = new List<Vector3d> ();
			double d = m_fCurrent;
			points.Add (m_vCurrentPos);

			int id = 0;
			// Segment lengths are subtracted until the travelled distance is used up, which leaves
			// id at the first corner still ahead. With lengths 5 and 6 and m_fCurrent 7: 7-5=2
			// gives id 1, then 2-6=-4 gives id 2, so the points are the current position and
			// corner 2.
			while (id < m_lsDist.Count) {
				d -= m_lsDist [id];
				id++;
				if (d <= 0.0) {
					break;
				}
			}

			for (; id < m_lsLines.Count; id++) {
				points.Add (m_lsLines [id]);
			}

			// A new array is built on each call; UpdatePath compares contents with EqualArray
			// before resending the points.
			m_pvCurLines = points.ToArray ();

			if (CDebugParam.Instance.PathLineInfo) {
				ConsoleInput.AddText (string.Format ("パス変更 頂点数:{0} 合計距離:{1}m (={2}ggm)",
					m_cNaviPath.corners.Length,
					m_fPathAllLength,
					CDef.MtoGGM (m_fPathAllLength)));
			}
		}

		//! フレーム更新のたびに更新処理を行う場合.
		public void UpdatePath()
		{
			CPartyAgent pa = CPartyAgent.GetLocalPlayer();
			if (pa == null) {
				return;
			}

			// Expresses 5 metres as a fraction of the route, with a 0.01 floor to avoid dividing
			// by zero. On a 100 m route this is 0.05, so at progress 0.5 the display length is
			// 0.55.
			double maxmeter = 5.0 / Mathd.Max(0.01, m_fPathAllLength);

			// In the last 5% the lookahead shrinks linearly to zero at progress 1; at 0.975 it is
			// halved.
			if (m_fProgress >= 0.95) {
				maxmeter *= 1.0 - (m_fProgress - 0.95) * 20.0;
			}

			m_fDispLength = Mathd.Min(1.0, (1.0 - m_fProgress) + maxmeter); 

			if (CDebugParam.Instance.UseNewMarchLine) {
			
				if (m_bOldLine) {
				
				// 2つ見えてる間.
				
					if (CPartyAgent.GetLocalPlayer().m_iFlagRenderLevel > 0) {
					
						// onerate is the flag render level divided by its maximum. It drives the
						// old line's width, its length trim and the new line's fade; once the
						// level is 0, the old line is dropped.
						float onerate = (float)CPartyAgent.GetLocalPlayer().m_iFlagRenderLevel / (float)CPartyAgent.GetLocalPlayer().m_iFlagRenderMax;

						// 古いパスの線を改めて表示.
						if (m_pvOldLines.Length > 0) {

						// 古いパスの点を改めて登録.
							if (!Vector3d.EqualArray(m_pvOldLines, m_pvDispLineCache)) {
								// Assigning the reference to the cache lets later frames skip
								// resending an identical point set.
								CRenderManager.UpdateDestinationPoint(Vector3d.ToFArray(m_pvOldLines));
								m_pvDispLineCache = m_pvOldLines;
							}

							// 0で最終位置へカクつかないように表示長さを設定する.
							float fin0 = (float)(m_fOldLineDispLength - (1.0 - onerate) * 0.2);
							CRenderManager.UpdateDestinationLineLength (fin0);

							CRenderManager.SetMarchLineWidth (onerate);
						}

						// 新しいルート.
						if (m_pvCurLines.Length > 0) {

						// 切り替わってフェードアウトと同時に、次のルートも表示する.
							if (!Vector3d.EqualArray(m_pvCurLines, m_pvOldLineCache)) {
								CRenderManager.SetSubMarchLinePoint (Vector3d.ToFArray(m_pvCurLines));
								m_pvOldLineCache = m_pvCurLines;
							}

							CRenderManager.SetSubMarchLineLeftRate((float)m_fDispLength);

							// 最初気持ち細くて徐々に太くなるくらい.
							CRenderManager.SetSubMarchLineWidth((float)CMath.RemapValClamped (onerate, 0.0f, 1.0f, CDebugParam.Instance.SubMarchLineEndScale, CDebugParam.Instance.SubMarchLineStartScale));

							// 最初気持ち黒とか灰色にしてフェードイン、フェードアウトと同時に色が変わるくらい.
							CRenderManager.SetSubMarchLineColor(Color.Lerp(CDebugParam.Instance.SubMarchLineEndColor, CDebugParam.Instance.SubMarchLineStartColor, onerate));
						}

					} else {
					// 時間切れ.
						m_bOldLine = false;
					}
				
				} else {
				
				// 前のパスは見えてない.
				
					// 最新だけを表示してる.
					if (m_pvCurLines.Length > 0) {
						// 復元したので1に戻す.
						CRenderManager.SetMarchLineWidth(1.0f);
						
						if (!Vector3d.EqualArray(m_pvCurLines, m_pvDispLineCache)) {
							CRenderManager.UpdateDestinationPoint(Vector3d.ToFArray(m_pvCurLines));
							m_pvDispLineCache = m_pvCurLines;
						}
						CRenderManager.UpdateDestinationLineLength((float)m_fDispLength);
					}

					// When no old line is showing, the sub line is hidden on every frame.
					CRenderManager.HideSubMarchLine ();
				}

			}
			else {
			
			if (m_pvCurLines.Length > 0) {
				
				// In the legacy branch the line is drawn at half width while the flag level is
				// above 10, unless ping display is turned off.
				if (!CDebugParam.Instance.NoDispPing && pa.m_iFlagRenderLevel > 10) {
					CRenderManager.SetMarchLineWidth(0.5f);
				} else {
					CRenderManager.SetMarchLineWidth(1.0f);
				}
					
				if (!Vector3d.EqualArray(m_pvCurLines, m_pvDispLineCache)) {
					CRenderManager.UpdateDestinationPoint(Vector3d.ToFArray(m_pvCurLines));
					m_pvDispLineCache = m_pvCurLines;
				}
				CRenderManager.UpdateDestinationLineLength((float)m_fDispLength);
			}

			}
		}

		public void Warp(Vector3d vTargetPos, double fRot)
		{
			if (CDebugParam.Instance.NoNaviMesh) {
				return;
			}

			m_cNaviAgent.enabled = true;
			m_tNaviAgent.position = Vector3d.ToF (vTargetPos);
			// The path is calculated to the target itself, and the segment lists are emptied. The
			// next ForwardFCUpdate then finds m_fCurrent at or past a zero total length and holds
			// the unit at the end.
			m_cNaviAgent.SetDestination(Vector3d.ToF(vTargetPos));
			m_cNaviAgent.CalculatePath(Vector3d.ToF(vTargetPos), m_cNaviPath);
			m_cNaviAgent.Stop ();
			m_cNaviAgent.enabled = false;

			m_vLastPos = m_vCurrentPos;
			m_vStartPos = m_vCurrentPos = m_vEndPos = vTargetPos;

			m_fCurrent = 0.0;
			m_fProgress = 0.0;
			m_fPathAllLength = 0.0;
			m_fDispLength = 0.0;

			m_lsDist = new List<double>();
			m_lsLines = new List<Vector3d>();

			m_fRotDeg = fRot;
			m_vMoveDir = CMath.DegtoVec3(m_fRotDeg);
		}

		//! フレーム更新のたびに移動処理を行う場合.
		//! 戻り値は移動後の位置.
		public Vector3d ForwardFCUpdate(double fMoveSpeed)
		{
			if (CDebugParam.Instance.NoNaviMesh) {
				return m_vCurrentPos;
			}
			// The previous position is saved first so that the heading and walked distance can be
			// derived from this frame's step.
			m_vLastPos = m_vCurrentPos; 

			// 前進.
			m_fCurrent += fMoveSpeed * m_cNaviAgent.speed * 0.033333f;
			m_fProgress = m_fCurrent / m_fPathAllLength;
			if (m_fCurrent >= m_fPathAllLength) {
				m_fCurrent = m_fPathAllLength;
				m_fProgress = 1.0;
				m_vCurrentPos = this.m_vEndPos;
			} else {
				double x = m_fCurrent;
				double v = 0;

				// x is reduced segment by segment until it falls inside segment i, then
				// interpolated. With lengths 5 and 6 and m_fCurrent 7, i is 1 and v is 1/3 from
				// corner 1 toward corner 2.
				for (int i = 0; i < m_lsDist.Count; i++) {
					if (x < m_lsDist [i]) {
						v = CMath.RemapValClamped (x, 0.0, m_lsDist [i], 0.0, 1.0);
						int id0 = i;
						if (id0 >= m_lsLines.Count - 1) {
							id0 = m_lsLines.Count - 1;
						}
						int id1 = i+1;
						if (id1 >= m_lsLines.Count - 1) {
							id1 = m_lsLines.Count - 1;
						}
						m_vCurrentPos = Vector3d.Lerp (m_lsLines [id0], m_lsLines [id1], v);
						Vector3d adeg = m_lsLines [id1] - m_lsLines [id0];
						adeg.y = 0;
						m_fNowAngle = CMath.Vec3toDeg(adeg);
						break;
					}
					x -= m_lsDist [i];
				}
			}

			// The heading is taken from movement only before 98% progress, so it holds steady near
			// the end; zero-length steps are ignored.
			if (m_fProgress < 0.98f) {
				Vector3d vdir = m_vCurrentPos - m_vLastPos;
				if (CMath.IsInfiniteZero(vdir.sqrMagnitude) == false) {
					m_vMoveDir = vdir.normalized;
					m_fRotDeg = CMath.Vec3toDeg(m_vMoveDir);
				}
			}

			m_fWalkingDistMeter += CMath.DistanceXZ (m_vCurrentPos, m_vLastPos);

			// Refreshes m_cNaviHit, which the next SetPath uses to decide whether to snap the
			// destination.
			CheckStep (m_vCurrentPos);

			return m_vCurrentPos;
		}

		public Vector3d LastMoveStep()
		{
			return m_vCurrentPos - m_vLastPos;
		}

		public bool CurLineEnable()
		{
			// CurLineFirstAngle and CurLineOrigin index m_pvCurLines directly, so they rely on
			// this check returning true.
			if (m_pvCurLines.Length < 2) {
				return false;
			}
			return true;
		}

		public double CurLineFirstAngle()
		{
			Vector3d vec = m_pvCurLines [1] - m_pvCurLines [0];
			vec.y = 0;
			return CMath.Vec3toDeg (vec);
		}

		public double CurLineNowAngle()
		{
			return m_fNowAngle;
		}

		public bool VisibleOldLine()
		{
			return m_bOldLine;
		}

		public double OldLineAngle()
		{
			// Reads the first two points of the snapshot taken by CopyCurPath.
			Vector3d vec = m_pvOldLines [1] - m_pvOldLines [0];
			vec.y = 0;
			return CMath.Vec3toDeg (vec);
		}

		public Vector3d OldLineVec()
		{
			Vector3d vec = m_pvOldLines [1] - m_pvOldLines [0];
			vec.y = 0;
			return CMath.NormalizeXZ (vec);
		}

		public Vector3d CurLineOrigin()
		{
			// The height is dropped, so the origin lies on the XZ plane.
			Vector3d vec = m_pvCurLines [0];
			vec.y = 0;
			return vec;
		}

		public void DumpPath()
		{
			CPartyAgent party = CPartyAgent.GetLocalPlayer ();
			if (party != null) {
				// Reads the state received at the current absolute time, indexed by the local
				// party's ID.
				COneAT at = CCLConnect.Listener.GetRecv (CFixTime.AbsTime);
				CDebugText.AddText(string.Format(" absangle  {0:00}", at.m_dtParties [party.m_sPartyID].m_fAbsAngle));
				if (CurLineEnable()) {
					CDebugText.AddText(string.Format("pathangle  {0:00} {1:00}", CurLineFirstAngle(), CurLineNowAngle()));
				}
			}
			// The second value maps the dot product from [-1,1] onto [1,0]: a dot of 1 gives 0, 0
			// gives 0.5, and -1 gives 1.
			CDebugText.AddText(string.Format("dot {0:0.00} {1:0.00}", m_fLastDot, (1.0 - (m_fLastDot + 1.0) / 2.0)));
			CDebugText.AddText(string.Format(" navihit  {0}", m_cNaviHit.hit));
			if (m_cNaviHit.hit) {
				CDebugText.AddText(string.Format(" dist {0}", m_cNaviHit.distance));
				CDebugText.AddText(string.Format(" mask {0}", m_cNaviHit.mask));
			} else {
				CDebugText.AddText(" dist -");
				CDebugText.AddText(" mask -");
			}
			NavMeshHit hit;
			// A sample radius of 0 reports whether the local player stands exactly on the NavMesh.
			if (NavMesh.SamplePosition (CPartyAgent.GetLocalPlayer().m_tTransform.position, out hit, 0.0f, -1)) {
				CDebugText.AddText (" hit");
			} else {
				CDebugText.AddText (" nohit");
			}

		}

		};
	}
