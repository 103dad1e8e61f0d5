/*
 * PlayMaker action that spawns or deletes field effects taken from a named skill effect set,
 * tracking spawned IDs in a static list shared by every instance of the action. A create pushes
 * the returned ID, a single delete pops the newest ID, and an all-delete removes every tracked ID,
 * so deletes work last-in, first-out across all FSMs. A successful create also plays the entry's
 * sound effect, can turn on skill performance mode and can shake the camera.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("エフェクトを出す")]
    public class CActCreateEffect : CActBase
    {
        public bool bLimitBreakNum;
        public bool bAllDelete;
        public bool bDelete;

        public bool bTargetParty;
        public int TargetPartyID;
        public Vector3 pos;
        public float angle;

        public Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);

        public string EffectName;
        public int Index;

        public bool bUseSkillPerformanceMode;
        public float fCustomPerformanceTime = -1f;

        /// <summary>
        /// Static, so an effect spawned from one FSM can be deleted from another; each ID stays
        /// listed until a delete step removes it.
        /// </summary>
        static List<int> effectIDList = new  List<int>();

        void Start()
        {

        }

        void Update()
        {

        }

        public override void OnEnter()
        {
            // Applied on every entry, including entries that only delete.
            Ord.Client.Render.CRenderManager.FieldEffect.LimitBreakEffectNum( bLimitBreakNum );

            if (bAllDelete)
            {
                foreach (int effId in effectIDList)
                {
                    Ord.Client.Render.CRenderManager.FieldEffect.DeleteEffect(effId);
                }
                effectIDList.Clear();
                Finish();
                return;
            }
            else if (bDelete)
            {
                if (effectIDList.Count > 0)
                {
                    Ord.Client.Render.CRenderManager.FieldEffect.DeleteEffect(effectIDList[effectIDList.Count - 1]);
                    effectIDList.RemoveAt(effectIDList.Count - 1);
                }
                Finish();
                return;
            }

            // An empty name means there is nothing to create, so the state just finishes.
            if (EffectName.Length == 0)
            {
                Finish();
                return;
            }

            
            Vector3 position = pos;
            if (bTargetParty)
            {
                position = Ord.Client.Render.Data.CRenderData.PartyData[TargetPartyID].m_WorldPosition;
            }

            int ID = -1;
            // Any failure in finding the set, reading entry Index or creating the effect counts as
            // no effect (-1), so nothing is tracked, played or mode-switched.
            try
            {
                ID = Ord.Client.Render.CRenderManager.FieldEffect.CreateEffect(
                   Ord.Client.Render.CRenderManager.GetSkillEffectSet(EffectName).SkillEffectData[Index].m_Effect, position, angle, scale);
            }
            catch
            {
                ID = -1;
            }

            if (ID != -1)
            {
                effectIDList.Add(ID);
                Ord.Client.Sound.CSoundMan.Play(Ord.Client.Render.CRenderManager.GetSkillEffectSet(EffectName).SkillEffectData[Index].m_SEQueueName);
                    
                if (bUseSkillPerformanceMode)
                {
                    // A non-negative custom time overrides the set's own SkillPerformanceTime; the
                    // default of -1 falls back to the set's value.
                    Ord.Client.Render.CRenderManager.SetSkillPerformanceMode(
                        fCustomPerformanceTime >= 0 ? fCustomPerformanceTime : Ord.Client.Render.CRenderManager.GetSkillEffectSet(EffectName).SkillPerformanceTime);
                }
            }

            // The quake check runs even when the create failed, in its own try block, so a lookup
            // failure here is only logged.
            try
            {
                Ord.Client.Render.Effect.CSkillEffectSet.CSkillEffectData effData = Ord.Client.Render.CRenderManager.GetSkillEffectSet(EffectName).SkillEffectData[Index];

                if (effData.m_QuakeVolume > 0.0f)
                {
                    Ord.Client.Menu.CMenuMan.Instance.ViewController.Quake(effData.m_QuakeTime, effData.m_QuakeVolume, effData.m_QuakeSpeed, effData.m_QuakeDelayTime);
                }
            }
            catch
            {
                CLogMan.Log("Quake Failed !!");
            }

            Finish();
        }

    }
}
