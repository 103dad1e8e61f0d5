/*
 * Moves this object along a polyline with iTween, one segment at a time, so that the attached
 * SplineTrailRenderer leaves a trail behind it. SetDestinationPoint stops this object's tweens,
 * jumps to the first point, clears the trail, and computes each segment's share of the total
 * length. It then starts a chain: MoveTweenPath tweens to the next point, and iTween's oncomplete
 * calls MoveTweenPath again until the last point, where the light particle is hidden. Each frame,
 * Update scales the trail's maximum length by the shared CRenderData.DestinationData.m_Length.
 */
using UnityEngine;
using System.Collections;
using Ord.Client.Render.Data;

namespace Ord.Client.Render
{

	public class CDestinationTrailMover : MonoBehaviour
	{
        public SplineTrailRenderer m_Trail;

        private Vector3[] m_TrailMovePoss;

        /// <summary>
        /// Entry i belongs to the segment that ends at point i, so index 0 is always 0.
        /// </summary>
        private float[] m_TrailTimes;
        private float[] m_Lengths;

        public float m_TrailStartDelay;
        private float m_TrailStartDelayValue;

        public float m_TrailMoveTime = 0.1f;

        private float m_DestinationPointLength;

        private int m_TrailIndex;

        private Vector3[] m_PlayerMovingPoss;

        [SerializeField]
        private GameObject m_TrailLightParticle;

        void Awake()
        {
            m_Trail = GetComponent<SplineTrailRenderer>();

            m_TrailMovePoss = new Vector3[1];
            m_TrailMovePoss[0] = Vector3.zero;

            m_TrailLightParticle.SetActive(false);
        }

        void Start()
        {
          
        }

        void Update()
        {
            // For example, a path of 10 units with DestinationData.m_Length of 0.5 gives a
            // maxLength of 5.
            m_Trail.maxLength = m_DestinationPointLength * CRenderData.DestinationData.m_Length;
        }

        // 行き先ライン更新
        public void SetDestinationPoint(Vector3[] fromPos, Vector3 toPos)
        {
            // Only the iTweens running on this object are stopped; other tweens in the scene
            // keep running.
            iTween.Stop(this.gameObject);
            m_TrailIndex = 0;
            m_TrailMovePoss = fromPos;
            // fromPos needs at least one element, because index 0 is read directly.
            this.transform.position = m_TrailMovePoss[m_TrailIndex];
            m_Trail.Clear();

            m_DestinationPointLength = CalcMoveDistanceLength(fromPos, m_TrailIndex);

            m_Trail.maxLength = m_DestinationPointLength;

            m_TrailStartDelayValue = m_TrailStartDelay;

            m_TrailLightParticle.gameObject.SetActive(true);

            MoveTweenPath();
        }

        // 移動距離⇒制限時間用
        private float CalcMoveDistanceLength(Vector3[] poss, int index)
        {
            float length = 0;

            m_Lengths = new float[poss.Length];
            // Points (0,0,0), (3,0,0) and (3,0,4) give lengths [0,3,4], a total of 7, and times
            // [0, 3/7, 4/7]. With a single point the total is 0, but MoveTweenPath then never
            // reads the times.
            for (int i = index + 1; i < poss.Length; i++)
            {
                m_Lengths[i] = Vector3.Distance(poss[i - 1], poss[i]);
                length += m_Lengths[i];
            }

            m_TrailTimes = new float[m_Lengths.Length];

            for (int i = 0; i < m_Lengths.Length; i++)
            {
                m_TrailTimes[i] = m_Lengths[i] / length;
            }

            return length;
        }

        // 行き先ライン移動
        private void MoveTweenPath()
        {
            if ((m_TrailIndex + 1) < m_TrailMovePoss.Length)
            {
                m_TrailIndex++;

                Hashtable hash = new Hashtable();
                hash.Add("x", m_TrailMovePoss[m_TrailIndex].x);
                // Y is fixed at 0, so the mover stays on the ground plane whatever height the
                // points have.
                hash.Add("y", 0f);
                hash.Add("z", m_TrailMovePoss[m_TrailIndex].z);
                // The whole path takes m_TrailMoveTime seconds, split by each segment's share;
                // with 0.1 and a share of 3/7, the segment takes about 0.043 s.
                hash.Add("time", m_TrailMoveTime * m_TrailTimes[m_TrailIndex]);
                hash.Add("delay", m_TrailStartDelayValue);
                hash.Add("oncomplete", "MoveTweenPath");
                hash.Add("easetype", iTween.EaseType.linear);
                iTween.MoveTo(this.gameObject, hash);

                // The start delay applies only to the first segment, so later segments follow each
                // other without a pause.
                m_TrailStartDelayValue = 0f;
            }
            else
            {
                m_TrailLightParticle.gameObject.SetActive(false);
            }
        }
	}
}
