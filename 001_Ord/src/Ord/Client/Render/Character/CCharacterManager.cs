/*
 * Owns the on-field sprites for every character and party, and exposes itself through a static
 * Instance. Awake builds one party object per CRenderData.PartyData entry and one character object
 * per CRenderData.CharacterData entry. The character objects start parked under an inactive
 * holder. Each LateUpdate, unless a render-off setting is on, UpdatePartyData first passes
 * per-member sortie flags to each party. SortPartyUnit then moves each character under its party,
 * under the no-party holder or back into the inactive holder, and pushes its sprite data. The
 * class also places the shared skill-range marker under the player's party and caches model data
 * loaded from asset bundles.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render.Data;

namespace Ord.Client.Render.Character
{    
    public class CCharacterManager : MonoBehaviour {
        /// <summary>
        /// Set by Awake, so it is null until an instance has woken, and the last instance to wake
        /// replaces any earlier one.
        /// </summary>
        private static CCharacterManager _instance;

        public static CCharacterManager Instance
        {
            get
            {
                return _instance;
            }
        }

        public GameObject m_SpriteTemplatePrefab;

        public GameObject m_goPartyTemplate;
        
        /// <summary>
        /// Keyed by the party's m_No from CRenderData.PartyData; SortPartyUnit and
        /// SetSkillRangeMesh look parties up by that number.
        /// </summary>
        public Dictionary<int, CPartyData> m_cPartyDataDic;
        
        /// <summary>
        /// Keyed by the character's m_No from CRenderData.CharacterData.
        /// </summary>
        public Dictionary<int, CCharacterController> m_cCharacterControllerDic;
        
        /// <summary>
        /// Kept inactive, so any character moved under it is not drawn; used for characters not on
        /// sortie and after ResetData.
        /// </summary>
        private GameObject m_NonActiveSpriteGameObject;
        
        private Transform m_NonActiveSpriteTrans;
        
        /// <summary>
        /// Active holder for sortie characters whose party number is negative.
        /// </summary>
        private GameObject m_NonePartySpriteGameObject;

        /// <summary>
        /// Cache of loaded models keyed by object name. It is created lazily by GetABModelData or
        /// CheckModelContains and filled by _GetABModelData.
        /// </summary>
        public Dictionary<string, UnitModelData> m_AllModelData;

        private CSkillRangeRender m_cSkillRangeRender;

        private Transform m_SkillRangeTrans;
        
        /// <summary>
        /// What is kept per model: its sprite data and sprite components, and the scale of its
        /// "Col_cha_Shadow" child sprite.
        /// </summary>
        public struct UnitModelData {
            public CSpriteData cSpriteData;
            public tk2dSprite Sprite;
            public Vector3 ShadowScale;
        }

        void Awake() {
            _instance = this;
            m_cPartyDataDic = new Dictionary<int, CPartyData>();
            //部隊のゲームオブジェクトをインスタンス化
            {
                GameObject temp;
                for (int i = 0; i < CRenderData.PartyData.Length; ++i) {
                    temp = Instantiate(m_goPartyTemplate)as GameObject;
                    // In Unity, activating the clone runs the Awake of components whose Awake has
                    // not run yet, so CPartyData is set up before PartyNo is written; the clone is
                    // then hidden until used.
                    temp.SetActive(true);
                    temp.transform.parent = this.transform;
                    temp.GetComponent<CPartyData>().PartyNo = CRenderData.PartyData[i].m_No;
                    temp.SetActive(false);
                    temp.name = "Party_" + temp.GetComponent<CPartyData>().PartyNo.ToString();
                    // Dictionary.Add throws if two PartyData entries share an m_No.
                    m_cPartyDataDic.Add(CRenderData.PartyData[i].m_No, temp.GetComponent<CPartyData>()) ;
                }

            }
            // The template is only needed to clone from, so it is destroyed once every party
            // exists.
            Destroy(m_goPartyTemplate);
            
            m_NonePartySpriteGameObject = new GameObject();
            m_NonePartySpriteGameObject.transform.parent = this.transform;
            m_NonePartySpriteGameObject.name = "NonePartyCharacter";
            m_NonePartySpriteGameObject.SetActive(true);

            m_NonActiveSpriteGameObject = new GameObject();
            m_NonActiveSpriteGameObject.transform.parent = this.transform;
            m_NonActiveSpriteGameObject.name = "NonActiveSprite";
            m_NonActiveSpriteGameObject.SetActive(false);
            m_NonActiveSpriteTrans = m_NonActiveSpriteGameObject.transform;
            
            m_cCharacterControllerDic = new Dictionary<int, CCharacterController>();
            // Without the prefab, no character controllers are made and the dictionary stays
            // empty, so the by-number lookups below find no key.
            if (m_SpriteTemplatePrefab != null) {
                GameObject temp2;
                for (int i = 0; i < CRenderData.CharacterData.Length; ++i) {
                    temp2 = Instantiate(m_SpriteTemplatePrefab)as GameObject;
                    temp2.transform.parent = m_NonActiveSpriteTrans;
                    temp2.name = "Character_" + i.ToString();
                    m_cCharacterControllerDic.Add(CRenderData.CharacterData[i].m_No, temp2.GetComponent<CCharacterController>());
                }
             } else {
                 Debug.LogError("NULLですよ. SpriteTemplatePrefab");
             }
            // Requires a child named "SkillRange" carrying CSkillRangeRender; its transform is
            // reparented by SetSkillRangeMesh.
            m_cSkillRangeRender = transform.FindChild("SkillRange").GetComponent<CSkillRangeRender>();
            m_SkillRangeTrans = m_cSkillRangeRender.transform;
        }

        void Start() {
            
        }
        
        void LateUpdate() {
            // Any of these settings skips both steps, so the sprites keep whatever state they had
            // on the last drawn frame.
            if (CRenderSetting.Instance.NoBattleRender || CRenderSetting.Instance.NoUnitSprite || CRenderSetting.Instance.NoCharacterRender) {
                return;
            }
            // Runs first so the party alpha, floor colour, lock-on and belong-party values read by
            // SortPartyUnit are from this frame.
            UpdatePartyData();
            SortPartyUnit();
        }

        public void ResetData() {
            foreach (var cCharacterController in m_cCharacterControllerDic.Values) {
                cCharacterController.ResetData();
                cCharacterController.gameObject.SetActive(true);
                // Resetting parks every character under the inactive holder. The next
                // SortPartyUnit moves sortie characters back out, but only where the controller's
                // BelongPartyNo differs from the data.
                CRenderDef.AddChild(m_NonActiveSpriteTrans, cCharacterController.Trans);
            }

            foreach (var cPartyData in m_cPartyDataDic.Values) {
                cPartyData.ResetData();
                cPartyData.gameObject.SetActive(false);
            }

            // Hides the shared skill-range marker as part of the reset.
            SetSkillRangeMeshRender(false);
        }
        
        /// <summary>
        /// ユニットをソートする
        /// </summary>
        private void SortPartyUnit() {

            CCharacterController cCharacterController;
            CPartyData cPartyData;
            Color PartyFloorColor = CRenderDef.UnitSpriteDefaultColor;
            eBELONGPARTY eBelongParty = eBELONGPARTY.NONE;
            eTEAMID eTeam = eTEAMID.NULL_TEAM;
            float PartyAlpha = 1.0f;
            bool isLockOn = false;
            bool isSelect = false;
            // The locals above are reused across iterations; each sortie branch sets all six
            // before UpdateSpriteData reads them.
            foreach (var cCharacterData in CRenderData.CharacterData) {
                
                cCharacterController = m_cCharacterControllerDic[cCharacterData.m_No];        //コンポーネントを指定

                if (cCharacterData.m_isSortie) {
                    if (cCharacterData.m_BelongPartyNo < 0) {
                        // Reparenting only happens when the stored party number changes, so a
                        // character is not moved again every frame.
                        if (cCharacterController.BelongPartyNo != cCharacterData.m_BelongPartyNo) {
                            CRenderDef.AddChild(m_NonePartySpriteGameObject.transform, cCharacterController.Trans);
                            cCharacterController.BelongPartyNo = cCharacterData.m_BelongPartyNo;
                        }
                        eBelongParty = eBELONGPARTY.NONE;
                        eTeam = eTEAMID.NULL_TEAM;
                        PartyAlpha = 1.0f;
                        PartyFloorColor = CRenderDef.UnitSpriteDefaultColor;
                        isLockOn = false;
                        isSelect = false;
                    } else {
                        // A non-negative m_BelongPartyNo must be a key of m_cPartyDataDic;
                        // PartyStatus below is indexed by the same number.
                        cPartyData = m_cPartyDataDic[cCharacterData.m_BelongPartyNo];
                        if (cCharacterController.BelongPartyNo != cCharacterData.m_BelongPartyNo) {
                            CRenderDef.AddChild(cPartyData.Trans, cCharacterController.Trans);
                            cCharacterController.BelongPartyNo = cCharacterData.m_BelongPartyNo;            //部隊Noを代入
                        }
                        eBelongParty = cPartyData.BelongParty;
                        PartyAlpha = cPartyData.PartyAlpha;
                        PartyFloorColor = cPartyData.FloorColor;
                        isLockOn = cPartyData.LockOn;
                        // Only characters in a party pass on their own selection flag; those
                        // without a party are always sent unselected.
                        isSelect = cCharacterData.m_isSelect;
                        eTeam = CRenderData.PartyStatus[cCharacterData.m_BelongPartyNo].m_eTeam;
                    }

                    //キャラ情報を更新
                    cCharacterController.UpdateSpriteData(
                        eBelongParty,
                        eTeam,
                        cCharacterData.m_WorldPosition,
                        cCharacterData.m_ModelName,
                        cCharacterData.m_eUnitType,
                        cCharacterData.m_DegAngle,
                        cCharacterData.m_AttackAngle,
                        PartyAlpha,
                        PartyFloorColor, 
                        cCharacterData.m_ePlayAnimation,
                        cCharacterData.m_PlayAnimationSpeed,
                        cCharacterData.m_AttackEffectSetName,
                        CRenderData.CameraData.m_HAngle,
                        CRenderData.CameraData.m_TransRotation, 
                        cCharacterData.m_RareUnit, 
                        isLockOn,
                        isSelect
                        );

                } else if (cCharacterController.BelongPartyNo != -99) {
                    CRenderDef.AddChild(m_NonActiveSpriteTrans, cCharacterController.Trans);
                    cCharacterController.BelongPartyNo = -99;
                }

                
            }

        }
        
        /// <summary>
        /// 部隊の情報を更新
        /// </summary>
        private void UpdatePartyData() {

            // One flag per member slot, reused for every party; a party with more than four member
            // entries would index past its end.
            bool[] pSortieBools = new bool[4] { false, false, false, false, };
            int Index = 0;
            //部隊の情報を更新
            foreach (var cPartyData in CRenderData.PartyData) {
                Index = 0;
                foreach (var partyMemberNo in cPartyData.m_BelongUnitNo) {
                    // -99 marks an empty slot. Any other value is used directly as an index into
                    // CRenderData.CharacterData rather than looked up by m_No.
                    if (partyMemberNo != -99 && CRenderData.CharacterData[partyMemberNo].m_isSortie) {
                        pSortieBools[Index] = true;
                    } else {
                        pSortieBools[Index] = false;
                    }
                    ++Index;
                }
                //部隊情報を更新
                m_cPartyDataDic[cPartyData.m_No].UpdatePartyData(cPartyData, pSortieBools);
            }
        }     

        /// <summary>
        /// 被ダメ時の反応
        /// </summary>
        public void PlayDamageAction(int unitNo) {
            m_cCharacterControllerDic[unitNo].PlayDamageAction();
        }

        public void SetSkillRangeMesh(int unitNo, eSHAPE shape, float param1, float param2, Vector3 offVector, bool isTargetEnemy = false) {
            if (CRenderSetting.Instance.NoSkillArea) { return; }

            // Each call moves the shared marker under the player's party and resets its local
            // position and scale, so offVector is applied relative to that party.
            m_SkillRangeTrans.parent = m_cPartyDataDic[CRenderData.PlayerPartyData.m_No].Trans;
            m_SkillRangeTrans.localPosition = Vector3.zero;
            m_SkillRangeTrans.localScale = Vector3.one;

            // Only the visible mesh is changed here; SetSkillRangeMeshRender controls whether it
            // is drawn.
            m_cSkillRangeRender.CreateSkillRangeMesh(shape, param1, param2, offVector, isTargetEnemy);
        }

        public void SetSkillRangeMeshRender(bool isRender) {
            m_cSkillRangeRender.SetRender(isRender);
        }

        public void GetABModelData(string modelName) {
            if (m_AllModelData == null) {
                m_AllModelData = new Dictionary<string, UnitModelData>();
            }

            // Drops the last two characters to get the bundle name, so "cha1_9003" gives
            // "cha1_90", which is then mapped to "cha_common". A name shorter than two characters
            // throws.
            string abName = modelName.Substring(0, modelName.Length -2);
            if (abName == "cha1_90" || abName == "cha2_90" || abName == "cha3_90") {
                abName = "cha_common";
            }

            // _GetABModelData is passed as the callback for a later download, and is also called
            // at once below when the asset is returned straight away; its duplicate check makes a
            // second delivery harmless.
            var asset = CAssetBundleManager.Instance.DownloadAndGetAsset(abName, modelName, _GetABModelData, 100.0f, true);
            if (asset != null) {
                _GetABModelData(asset);
            }
        }

        private void _GetABModelData(Object obj) {
            if (obj == null) { return; }
            // Already-cached names are ignored, so delivery through both the callback and the
            // direct call does not throw on Add.
            if (m_AllModelData.ContainsKey(obj.name)) { return; }

            GameObject model = obj as GameObject;

            UnitModelData temp;
            temp = new UnitModelData();
            temp.cSpriteData = model.GetComponent<CSpriteData>();
            temp.Sprite = model.GetComponent<tk2dSprite>();
            // The model must be a GameObject with a child "Col_cha_Shadow" carrying a tk2dSprite;
            // otherwise this line fails.
            temp.ShadowScale = model.transform.FindChild("Col_cha_Shadow").GetComponent<tk2dSprite>().scale;

            m_AllModelData.Add(model.name, temp);
        }
        
        /// <summary>
        /// Returns true only when the model is already cached. Otherwise it starts the load and
        /// returns false, even if the load finishes at once, so callers ask again on a later call.
        /// </summary>
        public bool CheckModelContains(string modelName){
            if (m_AllModelData == null) {
                m_AllModelData = new Dictionary<string, UnitModelData>();
            }
                
            if (m_AllModelData.ContainsKey(modelName)) { return true; }
            
            GetABModelData(modelName);
            
            return false;
        }

        public bool NoAllCharacter {
            set {
                // Deactivating this object also stops LateUpdate, so no party or character updates
                // run while it is true.
                gameObject.SetActive(!value);
            }
        }

        public bool NoPartyCircle {
            set {
                foreach (var cPartyData in m_cPartyDataDic.Values) {
                    cPartyData.NoRenderPartyCircle = value;
                }
            }
        }

        public bool NoUnitArea {
            set {
                foreach (var cPartyData in m_cPartyDataDic.Values) {
                    cPartyData.NoRenderUnitArea = value;
                }
            }
        }

        public bool NoUnitSprite {
            set {
                foreach (var cCharacterController in m_cCharacterControllerDic.Values) {
                    // ResetData sets every character active again, which undoes a true value here.
                    cCharacterController.gameObject.SetActive(!value);
                }
            }
        }

    }

}
