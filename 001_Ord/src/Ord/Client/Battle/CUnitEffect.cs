/*
 * Spawns one skill visual effect, choosing where it appears, how it is rotated and which object it
 * uses from the effect's target kind. The two set-based overloads pick one entry from a skill
 * effect set by enum index and pass it to the data-based overload. The list overload does this
 * once per target, with no offset. Screen quake is triggered only when the local player is the
 * attacker.
 */
using Ord.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Battle
{
    public static class CUnitEffect
    {
        public static void Birth(Render.Effect.CSkillEffectSet cEffSet, eEFFECTSET eSet, CBaseActor hAttackerActor, CBaseActor hTargetActor, Vector3d vOfs)
        {
            Birth(cEffSet.SkillEffectData[(int)eSet], hAttackerActor, hTargetActor, vOfs);
        }

        public static void Birth(Render.Effect.CSkillEffectSet cEffSet, eEFFECTSET eSet, CBaseActor hAttackerActor, List<CBaseActor> lsTargetUnits)
        {
            // Each target gets its own effect instance, and an empty list creates none.
            for (var i = 0; i < lsTargetUnits.Count; i++)
                Birth(cEffSet.SkillEffectData[(int)eSet], hAttackerActor, lsTargetUnits[i], Vector3d.zero);
        }

        public static void Birth(Render.Effect.CSkillEffectSet.CSkillEffectData cTriggerEff, CBaseActor hAttackerActor, CBaseActor hTargetActor, Vector3d vOfs)
        {
            // Both early returns happen before any actor is touched, so no effect is created and
            // no quake happens.
            if (cTriggerEff.m_Effect == null)
                return;
            if (CFixTime.IsDrawSkip())
                return;
            bool bEnable = false;
            var hObj = (GameObject)null;
            // The offset is the starting position: POINT and SKILLRANGE_CENTER add a world
            // position to it, while the other cases keep it as is and pass an object in hObj.
            Vector3d pos = vOfs;
            var h360Rot = 0.0;
            var bIsWorldRot = false;
            switch (cTriggerEff.m_eEffectTarget)
            {
                case Render.eEFFECT_TARGET.SELF_UNIT:
                    bEnable = true;
					hObj = hAttackerActor.gameObject;
                    // Rotation is only computed when a target exists and otherwise stays 0.
                    if (hTargetActor != null)
                        h360Rot = CMath.VecDiffDeg(hAttackerActor.m_tTransform.rotation.eulerAngles.y, hAttackerActor.m_vPositiond, hTargetActor.m_vPositiond);
                    break;

				case Render.eEFFECT_TARGET.SELF_PARTY:
					bEnable = true;
					// This uses the attacker's vehicle rather than the attacker itself, for both
					// the object and the rotation.
					hObj = hAttackerActor.Vehicle().gameObject;
					if (hTargetActor != null)
						h360Rot = CMath.VecDiffDeg(hAttackerActor.Vehicle().m_tTransform.rotation.eulerAngles.y, hAttackerActor.Vehicle().m_vPositiond, hTargetActor.m_vPositiond);
					break;

				case Render.eEFFECT_TARGET.TARGET:
                    // With no target, TARGET effects are dropped entirely instead of falling back
                    // to the attacker.
                    bEnable = hTargetActor != null;
                    if (bEnable)
                        hObj = hTargetActor.gameObject;
                    break;

                case Render.eEFFECT_TARGET.POINT:
                    bEnable = true;
                    if (hTargetActor != null)
                    {
                        pos += hTargetActor.m_vPositiond;
                        h360Rot = hTargetActor.m_tTransform.rotation.eulerAngles.y;
                    }
                    // POINT is the only case that marks the rotation as world rotation, and it
                    // leaves hObj null.
                    bIsWorldRot = true;
                    break;

                case Render.eEFFECT_TARGET.SKILLRANGE_CENTER:
                    bEnable = true;
                    {
						// If the attacker is not a CBaseCaster, pos stays at the offset alone.
						var hCaster = hAttackerActor as CBaseCaster;
                        if (hCaster != null)
                            pos += hCaster.GetSkillRangeCenter();
                    }
                    if (hTargetActor != null)
                        h360Rot = hTargetActor.m_tTransform.rotation.eulerAngles.y;
                    break;
            }
            if (bEnable)
            {
                bool bIsDrawMe = false;
                // POINT effects and the debug flag always count as drawn for the local player;
                // other effects count only when the attacker or the target is the local player.
                if (CDebugParam.Instance.ForceRelationMe || cTriggerEff.m_eEffectTarget == Render.eEFFECT_TARGET.POINT)
                {
                    bIsDrawMe = true;
                }
                else if (hAttackerActor != null && hAttackerActor.IsLocalPlayer())
                {
                    bIsDrawMe = true;
                }
                else if (hTargetActor != null && hTargetActor.IsLocalPlayer())
                {
                    bIsDrawMe = true;
                }

                Render.CRenderManager.FieldEffect.CreateEffect(bIsDrawMe, cTriggerEff.m_Effect, Vector3d.ToF(pos) + cTriggerEff.m_OffSet, (float)h360Rot, Vector3.one, hObj,
                    cTriggerEff.m_SEQueueName, cTriggerEff.m_isLoop, bIsWorldRot);

                // A quake volume of zero or less turns the quake off even for the local player's
                // own attacks.
                if (bIsDrawMe && hAttackerActor != null && hAttackerActor.IsLocalPlayer() &&
                    cTriggerEff.m_QuakeVolume > 0.0f)
                {
                    Menu.CMenuMan.Instance.ViewController
                        .Quake(cTriggerEff.m_QuakeTime, cTriggerEff.m_QuakeVolume,
                            cTriggerEff.m_QuakeSpeed, cTriggerEff.m_QuakeDelayTime);
                }
            }
        }
    }
}
