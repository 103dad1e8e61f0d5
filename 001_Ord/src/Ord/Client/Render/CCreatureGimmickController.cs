/*
 * Drives a team-coloured creature object on the map from the shared gimmick table. Each frame,
 * Update reads the CRenderData.MapGimmickData entry keyed by m_No. When the belonging or holding
 * team changes, it swaps materials and effects, and it moves the transform when the stored world
 * position differs. Animation runs through triggers (attack, broken, refresh) and an isMove bool
 * whose hash Awake resolves. m_IsAlive records whether PlayRefleshAction has run since the last
 * occupation; ResetData uses it to choose the Idle or RefleshWait pose and then clears it. While
 * the animator sits in RefleshWait, the extra skinned-mesh objects are hidden.
 */
namespace Ord.Client.Render
{
    using System.Collections;
    using Ord.Common;
    using UnityEngine;

    public class CCreatureGimmickController : CMapGimmickObjectColorChange
    {
        /// <summary>
        /// Indexed by attack animation id. PlayAttackAnimation returns the clip length for an id
        /// below the array length, and 0 for anything larger.
        /// </summary>
        public AnimationClip[] m_AttackAnimationClips;
        /// <summary>
        /// Last Y angle written by UpdateRotateY, so an unchanged angle skips the transform write.
        /// ResetData reseeds it from the current transform.
        /// </summary>
        private float m_DegAngleChache;
        private static readonly string AnimatorIsMoveParamName = "isMove";
        private bool m_IsAlive;
        /// <summary>
        /// Filled in Awake by scanning the controller's parameters. If no parameter is named
        /// isMove, it stays 0.
        /// </summary>
        private int m_IsMoveNameHash;
        [SerializeField, Header("死亡時エフェクト")]
        private GameObject m_goDeadEffect;
        private Transform m_MyTrans;
        [Header("アニメーションクリップ")]
        public AnimationClip m_RefleshAnimationClip;
        /// <summary>
        /// Full-path hash that CheckSkinMeshAttachObjectActive compares with the current base-layer
        /// state to detect the RefleshWait pose.
        /// </summary>
        private int m_RefleshWaitStateHash;
        private GameObject m_ShadowObj;
        [SerializeField, Header("追加スキンメッシュ設定")]
        private SkinMeshMaterialSetting[] m_SkinMeshSettingAry;
        [Header("スキンメッシュの付いているGameObject")]
        [SerializeField]
        private GameObject[] m_SkinMeshAttachObjectAry;
        /// <summary>
        /// Last world position applied by UpdatePosition. A different incoming position means the
        /// creature moved this frame.
        /// </summary>
        private Vector3 m_PositionChache;

        protected override void Awake()
        {
            base.Awake();
            this.m_DegAngleChache = 0f;
            this.m_PositionChache = Vector3.zero;
            this.m_MyTrans = base.transform;
            // If several parameters share the isMove name, the last one scanned wins.
            for (int i = 0; i < this.m_Animator.parameters.Length; i++)
            {
                AnimatorControllerParameter parameter = this.m_Animator.parameters[i];
                if (parameter.name == AnimatorIsMoveParamName)
                {
                    this.m_IsMoveNameHash = parameter.nameHash;
                }
            }
            // Starting as false makes the first ResetData choose the RefleshWait pose rather than
            // Idle.
            this.m_IsAlive = false;
            // The shadow starts hidden. PlayIdle and PlayRefleshAction show it; PlayRefleshWait
            // and PlayCompleteOccupationAction hide it again.
            Transform transform = base.transform.FindChild("Body/pShadow");
            if (transform != null)
            {
                this.m_ShadowObj = transform.gameObject;
                this.m_ShadowObj.SetActive(false);
            }
            this.m_RefleshWaitStateHash = Animator.StringToHash("Base Layer.RefleshWait");
        }

        public override void BriefingStart()
        {
            base.BriefingStart();
            this.PlayIdle();
        }

        private void CheckSkinMeshAttachObjectActive()
        {
            // Only layer 0 is checked. Any state other than RefleshWait shows the attached
            // objects, so they reappear as soon as the animator leaves that state.
            if (this.m_Animator.GetCurrentAnimatorStateInfo(0).fullPathHash == this.m_RefleshWaitStateHash)
            {
                this.ChangeSkinMeshAttachObjectActive(false);
            }
            else
            {
                this.ChangeSkinMeshAttachObjectActive(true);
            }
        }

        private void ChangeSkinMeshAttachObjectActive(bool isActive)
        {
            int index = 0;
            // A null array is a no-op. Each listed object is toggled, so every element has to be
            // assigned.
            if (this.m_SkinMeshAttachObjectAry != null)
            {
                while (index < this.m_SkinMeshAttachObjectAry.Length)
                {
                    this.m_SkinMeshAttachObjectAry[index].SetActive(isActive);
                    index++;
                }
            }
        }

        protected override void SetGimmickObjectMaterial(eTEAMID team)
        {
            base.SetGimmickObjectMaterial(team);
            // Each extra skinned mesh gets a whole new array of the same length as its current
            // materials, with each slot taken from MatSetAry at the same index. MatSetAry
            // therefore needs at least as many entries as the mesh has materials. The array is
            // assigned as a whole because Renderer.materials returns a copy, so changing its
            // elements in place would not reach the renderer.
            if ((this.m_SkinMeshSettingAry != null) && (this.m_SkinMeshSettingAry.Length != 0))
            {
                for (int i = 0; i < this.m_SkinMeshSettingAry.Length; i++)
                {
                    SkinMeshMaterialSetting setting = this.m_SkinMeshSettingAry[i];
                    Material[] materials = new Material[setting.SkinMesh.materials.Length];
                    for (int j = 0; j < setting.SkinMesh.materials.Length; j++)
                    {
                        switch (team)
                        {
                            case eTEAMID.WEST_TEAM:
                                materials[j] = setting.MatSetAry[j].m_WestColorMaterial;
                                break;

                            case eTEAMID.EAST_TEAM:
                                materials[j] = setting.MatSetAry[j].m_EastColorMaterial;
                                break;

                            case eTEAMID.NEUTRAL:
                                materials[j] = setting.MatSetAry[j].m_NeutralColorMaterial;
                                break;
                        }
                    }
                    setting.SkinMesh.materials = materials;
                }
            }
        }

        public override void OnAlphaFadeIn(float time)
        {
            // Fades the whole object hierarchy to full opacity over time seconds with iTween. The
            // base implementation is not called.
            iTween.FadeTo(base.gameObject, iTween.Hash(new object[] { "alpha", 1, "time", time }));
        }

        public override void OnAlphaFadeOut(float time)
        {
            iTween.FadeTo(base.gameObject, iTween.Hash(new object[] { "alpha", 0, "time", time }));
        }

        /// <summary>
        /// Play runs on the frame after the call, so an animation played on the same animator
        /// during the calling frame is replaced by playName.
        /// </summary>
        private IEnumerator PlayDelay(string playName)
        {
            yield return null;
            this.m_Animator.Play(playName);
        }

        private void PlayDeadEffect()
        {
            CLogMan.Log("死亡エフェクト再生");
            if (this.m_goDeadEffect != null)
            {
                this.m_goDeadEffect.SetActive(true);
            }
        }

        public override void PlayIdle()
        {
            // The shadow appears at once, while the Idle state begins one frame later through
            // PlayDelay.
            base.StartCoroutine(this.PlayDelay("Idle"));
            if (this.m_ShadowObj != null)
            {
                this.m_ShadowObj.SetActive(true);
            }
        }

        private void PlayRefleshWait()
        {
            // Unlike PlayIdle this plays immediately. The attached skin-mesh objects are hidden on
            // the first Update that sees the RefleshWait state.
            this.m_Animator.Play("RefleshWait");
            if (this.m_ShadowObj != null)
            {
                this.m_ShadowObj.SetActive(false);
            }
        }

        public override void ResetData()
        {
            base.ResetData();
            // Pending triggers are cleared before a pose is forced, so a queued attack or broken
            // trigger cannot fire afterwards. m_IsAlive is read before it is cleared at the end.
            // After PlayRefleshAction the reset returns to Idle, and after
            // PlayCompleteOccupationAction it returns to RefleshWait; either way m_IsAlive ends
            // false.
            this.ResetAnimatorParam();
            if (this.m_IsAlive)
            {
                this.PlayIdle();
            }
            else
            {
                this.PlayRefleshWait();
            }
            this.SetGimmickObjectMaterial(eTEAMID.NEUTRAL);
            // Caches the current angle and position so the next UpdatePosition or UpdateRotateY
            // compares against where the object now stands.
            this.m_DegAngleChache = base.transform.localEulerAngles.y;
            this.m_PositionChache = base.transform.position;
            this.m_IsAlive = false;
        }

        private void Update()
        {
            this.CheckSkinMeshAttachObjectActive();
            // A negative number skips the table lookup, so only the attached-object visibility is
            // maintained.
            if (this.m_No >= 0)
            {
                Ord.Client.Render.Data.RenderClass.CMapGimmickData gimmickData = null;
                if (Ord.Client.Render.Data.CRenderData.MapGimmickData.TryGetValue(this.m_No, out gimmickData))
                {
                    // Work happens only on a change of team, not every frame. m_LastHoldingTeam is
                    // set to the new belonging team as well.
                    if (this.m_eBelongTeam != gimmickData.m_eBelongTeam)
                    {
                        this.m_eBelongTeam = gimmickData.m_eBelongTeam;
                        this.SetGimmickObjectMaterial(this.m_eBelongTeam);
                        this.SetGimmickGettingEffectColor(this.m_eBelongTeam);
                        this.m_LastHoldingTeam = this.m_eBelongTeam;
                        // Only a change to East or West clears triggers and replays Idle. A change
                        // to NEUTRAL keeps whatever animation is running.
                        if ((this.m_eBelongTeam == eTEAMID.EAST_TEAM) || (this.m_eBelongTeam == eTEAMID.WEST_TEAM))
                        {
                            this.ResetAnimatorParam();
                            this.PlayIdle();
                        }
                    }
                    if (this.m_eHoldingTeam != gimmickData.m_HoldingTeam)
                    {
                        this.m_eHoldingTeam = gimmickData.m_HoldingTeam;
                        this.SetHoldingTeamEffect(this.m_eHoldingTeam);
                    }
                    // Runs every frame for a found entry, so isMove is true only in frames where
                    // the stored position changed.
                    this.UpdatePosition(gimmickData.m_WorldPosition);
                }
            }
        }

        public override float PlayAttackAnimation(int animId, Vector3 pos)
        {
            // The trigger name is built from the id; for example, id 2 sets "trgAttack2". The
            // trigger is set even when no clip length can be returned.
            this.m_Animator.SetTrigger("trgAttack" + animId.ToString());
            if (this.m_AttackAnimationClips.Length > animId)
            {
                return this.m_AttackAnimationClips[animId].length;
            }
            CLogMan.Log("AnimIdもしくはClipセットを確認して下さい：" + animId.ToString(), eLOGCOLOR.r);
            return 0f;
        }

        public override void PlayCompleteOccupationAction()
        {
            base.PlayCompleteOccupationAction();
            // Drops any queued refresh so the broken animation is not followed straight away by a
            // stale refresh.
            this.m_Animator.ResetTrigger("trgRefresh");
            this.m_Animator.SetTrigger("trgBroken");
            this.m_IsAlive = false;
            if (this.m_ShadowObj != null)
            {
                this.m_ShadowObj.SetActive(false);
            }
        }

        public override float PlayRefleshAction()
        {
            base.PlayRefleshAction();
            // Every trigger is reset first, so only trgRefresh is pending. The returned clip
            // length tells the caller how long the refresh runs, so m_RefleshAnimationClip must be
            // assigned.
            this.ResetAnimatorParam();
            this.m_Animator.SetTrigger("trgRefresh");
            this.m_IsAlive = true;
            if (this.m_ShadowObj != null)
            {
                this.m_ShadowObj.SetActive(true);
            }
            return this.m_RefleshAnimationClip.length;
        }

        private void ResetAnimatorParam()
        {
            // Resets every trigger parameter the controller declares and also sets isMove back to
            // false.
            foreach (AnimatorControllerParameter parameter in this.m_Animator.parameters)
            {
                if (parameter.type == AnimatorControllerParameterType.Trigger)
                {
                    this.m_Animator.ResetTrigger(parameter.name);
                }
            }
            this.m_Animator.SetBool(this.m_IsMoveNameHash, false);
        }

        private void UpdatePosition(Vector3 pos)
        {
            if (!(this.m_MyTrans == null))
            {
                // Unity's Vector3 inequality is approximate, so differences below about 1e-5 count
                // as no movement and leave isMove false.
                if (this.m_PositionChache != pos)
                {
                    this.m_Animator.SetBool(this.m_IsMoveNameHash, true);
                    this.m_MyTrans.position = pos;
                    this.m_PositionChache = pos;
                }
                else
                {
                    this.m_Animator.SetBool(this.m_IsMoveNameHash, false);
                }
            }
        }

        private void UpdateRotateY(float deg)
        {
            if (!(this.m_MyTrans == null))
            {
                // Exact float comparison; any change, however small, rewrites the local Y Euler
                // angle.
                if (deg != this.m_DegAngleChache)
                {
                    Vector3 localEulerAngles = this.m_MyTrans.localEulerAngles;
                    localEulerAngles.y = deg;
                    this.m_MyTrans.localEulerAngles = localEulerAngles;
                    this.m_DegAngleChache = deg;
                }
            }
        }

        /// <summary>
        /// One entry per material slot of a skinned mesh, holding that slot's material for each
        /// team. FormerlySerializedAs keeps values saved under the older field names.
        /// </summary>
        [System.Serializable]
        public class MaterialSet
        {
            [UnityEngine.Serialization.FormerlySerializedAs("m_SubNeutralColorMaterial")]
            public Material m_NeutralColorMaterial;
            [UnityEngine.Serialization.FormerlySerializedAs("m_SubWestColorMaterial")]
            public Material m_WestColorMaterial;
            [UnityEngine.Serialization.FormerlySerializedAs("m_SubEastColorMaterial")]
            public Material m_EastColorMaterial;
        }

        /// <summary>
        /// MatSetAry is parallel to SkinMesh.materials: entry j supplies slot j.
        /// </summary>
        [System.Serializable]
        public class SkinMeshMaterialSetting
        {
            public CCreatureGimmickController.MaterialSet[] MatSetAry;
            public SkinnedMeshRenderer SkinMesh;
        }
    }
}
