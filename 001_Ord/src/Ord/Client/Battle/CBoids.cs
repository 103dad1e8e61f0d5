/*
 * Computes a horizontal steering velocity for one party agent so that it flocks with its nearest
 * fellow party. FlockIt is the per-step entry: it stores the new position and target, then calls
 * SeeFriends to find the nearest mate. Only if a mate was found does it add the separation and
 * heading terms, and it then clamps the turn and the speed. The visible-friend list and its count
 * are static, so every instance shares them and each SeeFriends call overwrites them. KeepDistance
 * and MatchHeading read m_cNearestMate and so rely on SeeFriends having run first in the same
 * step.
 */
using UnityEngine;

namespace Ord.Client.Battle
{
	public class CBoids
	{
		public CPartyAgent m_cParentParty;

		public Vector3d m_vPos;
		public Vector3d m_vOldPos;
		public Vector3d m_vVel;
		public Vector3d m_vOldVel;
		public Vector3d m_vTargetPos;

		/// <summary>
		/// Shared by all instances. Each SeeFriends call resets the count to zero and adds at most
		/// one entry.
		/// </summary>
		static CBoids[]	s_pcVisibleFriends = new CBoids[30];
		static int		s_iVisibleFriendNum = 0;

		public CBoids m_cNearestMate;
		public double m_fDisttoNearestMate;
		/// <summary>
		/// Starts at the configured MaxSpeed. KeepDistance can raise it to 5x or 10x, and the
		/// raised value stays until KeepDistance runs again.
		/// </summary>
		public double m_fMaxSpeed;

		public CBoids() {
		}

		~CBoids() {
		}

		public void Init(Vector3d vPos, CPartyAgent cParentParty) {
			m_cParentParty			= cParentParty;
			m_vPos 					= vPos;
			m_vVel					= Vector3d.zero;
			m_vTargetPos			= vPos;
			m_cNearestMate = null;
			m_fDisttoNearestMate = double.PositiveInfinity;
			m_fMaxSpeed = CDebugParam.Instance.Boids.MaxSpeed;
		}

		public double GetPerSinking() {
			// Returns 1 at or beyond the separation distance. Closer in, the ratio of distance to
			// separation goes through CMath.Gain with 0.9.
			if (m_fDisttoNearestMate > CDebugParam.Instance.Boids.SeparationDist) {
				return 1.0;
			}
			return CMath.Gain(m_fDisttoNearestMate / CDebugParam.Instance.Boids.SeparationDist, 0.9f);
		}
		//============================================================
		//	操舵力の演算
		//============================================================
		public Vector3d FlockIt(Vector3d vNowPos, Vector3d vTargetPos) {
			//	初期化
			Vector3d vDelta = Vector3d.zero;
			//----------------------------------------------------
			//1. 位置の更新
			//	古い位置情報
			m_vOldPos = m_vPos;
			m_vPos = vNowPos;
			m_vTargetPos = vTargetPos;

			//2. 視界外の奴は調べない
			SeeFriends();

			//3.見えてる奴の近くに来たら群れる行為を始める
			if (s_iVisibleFriendNum > 0) {	// you'll fly with them!
				AccumulateChanges(ref vDelta, KeepDistance());	// keep a little distance
				AccumulateChanges(ref vDelta, MatchHeading());	// match heading of nearest
			}

			//4. いずれにしても群の中心部に合わせようとする
			AccumulateChanges(ref vDelta, SteerToCenter()); // keep all together

			//5. 加速力のリミット

			//5.1 急カーブ禁止
			double MaxChange = CDebugParam.Instance.Boids.MaxChange;
			// Caps the XZ turn per step, e.g. with MaxChange 0.5 a delta of XZ length 2 is
			// rescaled to length 0.5.
			if (CMath.sqLengthXZ(vDelta) > MaxChange * MaxChange) {
				vDelta = CMath.NormalizeXZ(vDelta);
				vDelta *= MaxChange;
			}
			
			//6 速度制限
			m_vOldVel = m_vVel;
			m_vVel = m_vVel + vDelta;
			if (m_fMaxSpeed * m_fMaxSpeed < CMath.sqLengthXZ(m_vVel)) {
				m_vVel = CMath.NormalizeXZ(m_vVel);
				m_vVel *= m_fMaxSpeed;
			}

			//8. 姿勢回転量計算
			ComputeRPY();

			//7. 世界の境界 (SL!)
			WorldBound();

			// Vertical velocity is dropped, so the returned velocity lies in the XZ plane.
			m_vVel.y = 0;

			return m_vVel;
		}

		//------------------------------------------------------------
		//2.keep a little distance
		public  Vector3d KeepDistance() {
			// 群における各フロッカー間の個別の距離
			double SeparationDist = CDebugParam.Instance.Boids.SeparationDist;
			double MinUrgency	= CDebugParam.Instance.Boids.MinUrgency;	//仲間に及ぼす影響の最小緊急度
			double MaxUrgency	= CDebugParam.Instance.Boids.MaxUrgency;

			m_fMaxSpeed = CDebugParam.Instance.Boids.MaxSpeed;
			//速度
			double urgency = m_fDisttoNearestMate / SeparationDist;
			if (urgency < MinUrgency) {
				urgency = MinUrgency;
			}
			if (urgency > MaxUrgency) {
				urgency = MaxUrgency;
			}
			//逃走方向
			Vector3d direction = CMath.NormalizeXZ(m_cNearestMate.m_vPos - m_vPos);
			// With separation 4 and distance 2, urgency 0.5 becomes 1 - 0.5 = 0.5. Max speed rises
			// to 5x, since 2 is not below half of 4. The unit vector toward the mate is scaled by
			// -0.25 * Separation_FarFactor, so the agent is pushed away.
			if (m_fDisttoNearestMate < SeparationDist * 1.0) {
				//非線形な近すぎこわい
				urgency = 1.0 - urgency;
				//近いとかなり急ダッシュ
				if (m_fDisttoNearestMate < SeparationDist * 1.0) {
					m_fMaxSpeed = CDebugParam.Instance.Boids.MaxSpeed * 5.0;
				}
				//かなり近いとほぼワープ
				if (m_fDisttoNearestMate < SeparationDist * 0.5) {
					m_fMaxSpeed = CDebugParam.Instance.Boids.MaxSpeed * 10.0;
				}
				direction *= -(urgency * urgency) * CDebugParam.Instance.Boids.Separation_FarFactor;

			} else if (m_fDisttoNearestMate > SeparationDist) {
				//try to move closer to nearest
				direction *= urgency * CDebugParam.Instance.Boids.Separation_NearFactor;
			} else {
				//離れすぎているなら急接近し、そうでないなら現在のまま距離を維持する
				direction *= 0.0;
			}

			return direction;
		}

		//------------------------------------------------------------
		//3.match heading of nearest
		public Vector3d MatchHeading()
		{
			// Copies only the mate's XZ direction and gives it the length MinSpeed, so the mate's
			// own speed has no effect.
			Vector3d fHeading = m_cNearestMate.m_vVel;
			fHeading = CMath.NormalizeXZ(fHeading);
			fHeading *= CDebugParam.Instance.Boids.MinSpeed;
			return fHeading;
		}

		//------------------------------------------------------------
		//5. every flocker has an invisible cord attached to his feet
		//   which is attached to his pivot point on the ground
		//   which is attached to his favorite distant flying object
		public Vector3d FeelFlow() {
			return Vector3d.zero;
		}

		//10. 視界外の成分を無視する
		public int SeeFriends() {
			ClearVisibleList ();
			double fDis;
			CPartyAgent cNearestMate = m_cParentParty.FindNearestActor(out fDis) as CPartyAgent;
			if (cNearestMate != null) {
				//視界外の障害物を無視
				AddToVisibleList(cNearestMate.m_cBoids);
				// FindNearestActor's out value is square-rooted here to get the distance used by
				// KeepDistance and GetPerSinking.
				m_fDisttoNearestMate = Mathd.Sqrt(fDis);
				m_cNearestMate = cNearestMate.m_cBoids;
				
			}
			return s_iVisibleFriendNum;
		}
		//6. 群れの密集度の中心点
		public Vector3d SteerToCenter() {
			return Vector3d.zero;
		}

		//7. 世界の境界
		public void WorldBound() {
		}

		//9. 操舵力の算出
		public double AccumulateChanges(ref Vector3d vAccumulator, Vector3d vChanges) {
			//速度を加算している
			vAccumulator = vAccumulator + vChanges;
			// The returned XZ length is ignored by FlockIt.
			return CMath.LengthXZ(vAccumulator);
		}

		//11. 姿勢回転量計算
		public void ComputeRPY() {
		}

		public Vector3d GetBoidsCenter()
		{
			return m_vTargetPos;
		}

		//4. 視界外の障害物を無視
		void AddToVisibleList(CBoids cBoid) {
			// There is no bounds check against the array size of 30. SeeFriends adds only one
			// entry after clearing, so the count stays at 1 at most.
			s_pcVisibleFriends[s_iVisibleFriendNum] = cBoid;
			s_iVisibleFriendNum++;
		}
		//------------------------------------------------------------
		public void ClearVisibleList()
		{
			s_iVisibleFriendNum = 0;
			m_cNearestMate = null;
			m_fDisttoNearestMate = double.PositiveInfinity;
		}

		//------------------------------------------------------------
		//最も近いやつのパーティを返す。居ない時はnull
		public CPartyAgent NearestMate()
		{
			if (m_cNearestMate == null) {
				return null;
			}
			return m_cNearestMate.m_cParentParty;
		}
	}
}
