/*
 * Represents one skill visual effect tied to up to three actors. Init stores the actors and starts
 * the effect at once: a position and yaw are chosen from the effect data, and the field effect
 * renderer returns a handle, kept in m_iEffectNo. A reference count lets a repeated request reuse
 * the object through OverWrite, while each Suicide lowers the count and flags the object once it
 * reaches zero, which the owner reads through IsSuicide. A travelling (A-to-B) effect is moved by
 * UpdateEffective from caster to target over the battle bullet time and calls Suicide on arrival,
 * while a one-shot effect calls Suicide straight after starting. A looping effect keeps its handle
 * until DeleteLoopEffect releases it through EndEffective, SuspendEffective or Dispose.
 */
using System;
using UnityEngine;

using Ord.Client.Render;
using Ord.Client.Render.Effect;
using Ord.Client.Menu;

namespace Ord.Client.Battle // 名前空間宣言.
{
    public class CActorEffect
    {
        //---------------------------------------------------
        public CSkillEffectSet.CSkillEffectData m_cEffData;

        /// <summary>
        /// May be null; StartEffective then uses the target's own facing instead of a
        /// caster-to-target direction.
        /// </summary>
        private CBaseActor m_cCastActor;
        /// <summary>
        /// Read without a null check in every positioning branch of StartEffective.
        /// </summary>
        public CBaseActor m_cTargetActor;
        private CBaseActor m_cInfluenceActor;

        /// <summary>
        /// When set, the effect is created under this object and m_vCurPos is the raw offset;
        /// DrawPrim uses its transform as the frame for m_vCurPos.
        /// </summary>
        private GameObject m_oParent;
        private Vector3 m_vCurPos;
        /// <summary>
        /// Yaw in degrees, taken from an XZ direction or from a transform's Y euler angle.
        /// </summary>
        private float m_fRotate;
        private Vector3 m_vOffset;

        /// <summary>
        /// Start and end of the A-to-B travel window; UpdateEffective maps the current time between
        /// them to 0..1.
        /// </summary>
        private float m_fStartTime;
        private float m_fEndTime;

        private bool m_bIsSuicide;

        /// <summary>
        /// -1 means no renderer handle. It stays -1 when drawing was skipped at start, which turns
        /// UpdateEffective and DeleteLoopEffect into no-ops.
        /// </summary>
        public int m_iEffectNo;

        /// <summary>
        /// Starts at 1 in Init and is raised by OverWrite.
        /// </summary>
        private int m_iRefCount;

        // Constructor
        public CActorEffect()
        {
        }

        /// <summary>
        /// Resets the flag and counters before StartEffective, so a reused object starts with one
        /// reference and no handle.
        /// </summary>
        public void Init(CSkillEffectSet.CSkillEffectData cEffData, CBaseActor cCastActor, CBaseActor cTargetActor, CBaseActor cInfluenceActor)
        {
            m_cEffData = cEffData;
            m_cCastActor = cCastActor;
            m_cTargetActor = cTargetActor;
            m_cInfluenceActor = cInfluenceActor;

            m_bIsSuicide = false;
            m_iRefCount = 1;
            m_iEffectNo = -1;
            StartEffective();
        }

        /// <summary>
        /// Each extra reference needs its own Suicide. For example, Init gives 1 and OverWrite
        /// gives 2; the first Suicide leaves 1 (still alive) and the second brings it to 0, which
        /// sets the flag.
        /// </summary>
        public void OverWrite()
        {
            ++m_iRefCount;
        }

        /// <summary>
        /// Only flags the object; removal is left to whoever polls IsSuicide. Further calls push
        /// the count below zero and the flag stays true.
        /// </summary>
        public void Suicide()
        {
            --m_iRefCount;
            if (m_iRefCount <= 0)
            {
                m_bIsSuicide = true;
            }
        }

        public bool IsSuicide()
        {
            return (m_bIsSuicide);
        }

        /// <summary>
        /// Goes through DeleteLoopEffect, so only a looping effect's renderer handle is released
        /// here.
        /// </summary>
        public void Dispose()
        {
            SuspendEffective();
        }
        //---------------------------------------------------

        //---------------------------------------------------
        public virtual void StartEffective()
        {
            // The travelling path is taken only when a caster exists. Render-delay or A-to-B data
            // with a null caster falls through to the anchored placement below.
            bool bAtoBStarted = false;
            if (m_cEffData.m_isAtoB || m_cEffData.m_isRenderDelay)
            {
                if (m_cCastActor != null)
                {
                    m_oParent = null;

                    // Rotating the offset by the caster's transform keeps, for example, a forward
                    // offset in front of the caster whichever way it faces.
                    m_vOffset = m_cCastActor.m_tTransform.TransformDirection(m_cEffData.m_OffSet);
                    m_vCurPos = m_cCastActor.m_tTransform.position + m_vOffset;

                    var vDir = CMath.NormalizeXZ(m_cTargetActor.m_vPositiond - m_cCastActor.m_vPositiond);
                    m_fRotate = (float)CMath.Vec3toDeg(vDir);

                    m_fStartTime = Time.time;
                    // The travel lasts BulletTime seconds from now.
                    m_fEndTime = Time.time + (float)CGameParam.Instance.Battle.BulletTime;
                    bAtoBStarted = true;
                }
            }

            if (!bAtoBStarted)
            {
                // When the effect follows the target, it is parented, so only the local offset and
                // a zero relative yaw are stored.
                if (m_cEffData.m_FollowTarget)
                {
                    m_oParent = m_cTargetActor.gameObject;

                    m_vCurPos = m_cEffData.m_OffSet;
                    m_fRotate = 0;
                }
                else
                {
                    m_oParent = null;

                    // Places the offset in the target's local frame and converts it to a world
                    // position.
                    m_vCurPos = m_cTargetActor.m_tTransform.TransformPoint(m_cEffData.m_OffSet);

                    if (m_cCastActor == null)
                    {
                        // 乗り物
                        m_fRotate = m_cTargetActor.m_tTransform.rotation.eulerAngles.y;
                    }
                    else
                    {
                        // For a self-cast, the effect faces the influence actor when the data asks
                        // for target direction; otherwise it keeps the actor's own yaw.
                        if (m_cTargetActor == m_cCastActor)
                        {
                            // 自分
                            if (m_cEffData.m_isTargetWay && m_cInfluenceActor != null)
                            {
                                var vDir = CMath.NormalizeXZ(m_cInfluenceActor.m_vPositiond - m_cCastActor.m_vPositiond);
                                m_fRotate = (float)CMath.Vec3toDeg(vDir);
                            }
                            else
                            {
                                m_fRotate = m_cTargetActor.m_tTransform.rotation.eulerAngles.y;
                            }
                        }
                        else
                        {
                            var vDir = CMath.NormalizeXZ(m_cTargetActor.m_vPositiond - m_cCastActor.m_vPositiond);
                            m_fRotate = (float)CMath.Vec3toDeg(vDir);
                        }
                    }
                }
            }

            // Nothing is created on draw-skip frames. The quake and reference handling below still
            // run.
            if (!CFixTime.IsDrawSkip())
            {
                // The effect counts as related to the local player when any involved actor is, or
                // when the debug flag forces it.
                bool bRelation = false;
                if (CDebugParam.Instance.ForceRelationMe) { bRelation = true; }
                else
                {
                    if (m_cCastActor != null && m_cCastActor.IsRelationLocalPlayer()) { bRelation = true; }
                    if (m_cTargetActor != null && m_cTargetActor.IsRelationLocalPlayer()) { bRelation = true; }
                    if (m_cInfluenceActor != null && m_cInfluenceActor.IsRelationLocalPlayer()) { bRelation = true; }
                }
                bool bIsBattle = false;
                if (m_cEffData.m_eEffectTarget == eEFFECT_TARGET.POINT)
                { bIsBattle = true; }

                m_iEffectNo = CRenderManager.FieldEffect.CreateEffect(bRelation, m_cEffData.m_Effect, m_vCurPos, m_fRotate, Vector3.one, m_oParent, m_cEffData.m_SEQueueName, m_cEffData.m_isLoop, bIsBattle);
            }

            // The camera quake is tied only to the caster's relation to the local player, and a
            // zero volume skips the call.
            if (m_cCastActor != null && m_cCastActor.IsRelationLocalPlayer())
            {
                if (m_cEffData.m_QuakeVolume > 0) // QuakeVolumeが0なら省略していいよね
                {
                    CMenuMan.Instance.ViewController.Quake(m_cEffData.m_QuakeTime, m_cEffData.m_QuakeVolume, m_cEffData.m_QuakeSpeed, m_cEffData.m_QuakeDelayTime);
                }
            }
            if (CDebugParam.Instance.DrawEffectText)
            {
                COneShotText.Birth(String.Format("{0}", m_cEffData.m_Effect.name), Color.blue, 1.5f, m_vCurPos, m_vCurPos + CMenuMan.Instance.GameCamera.transform.up * UnityEngine.Random.Range(1, 10), 5);
            }

            // A one-shot effect drops the reference that Init took. With no OverWrite, it is
            // flagged as finished immediately after being drawn.
            if (!m_cEffData.m_isLoop && !m_cEffData.m_isAtoB)
            {
                Suicide();
            }
        }

        /// <summary>
        /// Runs only for an A-to-B effect that has a handle and a caster. For example, with a
        /// BulletTime of 0.5 started at 10.0, t is 0.5 at 10.25, and the effect sits midway between
        /// the caster's offset point and the target's position. The start point is recomputed every
        /// call, so it tracks a moving caster.
        /// </summary>
        public virtual void UpdateEffective()
        {
            if (m_iEffectNo >= 0 && m_cEffData.m_isAtoB && m_cCastActor != null)
            {
                float t = (float)CMath.RemapValClamped(Time.time, m_fStartTime, m_fEndTime, 0, 1);
                m_vOffset = m_cCastActor.m_tTransform.TransformDirection(m_cEffData.m_OffSet);
                m_vCurPos = Vector3.Lerp(m_cCastActor.m_tTransform.position + m_vOffset, m_cTargetActor.m_tTransform.position, t);

                var vDir = CMath.NormalizeXZ(m_cTargetActor.m_vPositiond - m_cCastActor.m_vPositiond);
                m_fRotate = (float)CMath.Vec3toDeg(vDir);
                CRenderManager.FieldEffect.UpdateEffect(m_iEffectNo, m_vCurPos, m_fRotate, Vector3.one);

                // Suicide is called on every update once t reaches 1, so any extra references from
                // OverWrite are used up one per call.
                if (t >= 1)
                {
                    Suicide();
                }
            }
        }

        public virtual void EndEffective()
        {
            DeleteLoopEffect();
        }

        public virtual void SuspendEffective()
        {
            DeleteLoopEffect();
        }
        //---------------------------------------------------

        //---------------------------------------------------
        public String Dump()
        {
            // Formats a line of the form "name[refcount handle]".
            return string.Format("{0}[{1} {2}]\n", m_cEffData.m_Effect.name, m_iRefCount, m_iEffectNo);
        }

        public void DrawPrim()
        {
            // Debug arrow showing position and yaw; with no parent, the menu root transform is
            // used as the frame.
            Transform tTrs = (m_oParent == null) ? CMenuMan.Instance.RootTrs : m_oParent.transform;
            DebugPrims.DrawArrow(tTrs, m_vCurPos, Vector3d.ToF(CMath.DegtoVec3(m_fRotate)), Color.green, 10f);
        }

        public virtual void DeleteLoopEffect()
        {
            // Only looping effects are deleted here. Resetting the handle to -1 makes any later
            // call do nothing.
            if (m_iEffectNo >= 0 && m_cEffData.m_isLoop)
            {
                CRenderManager.FieldEffect.DeleteEffect(m_iEffectNo);
                m_iEffectNo = -1;
            }
        }
        //---------------------------------------------------
    }; // Class : CActorEffect
} // namespace
