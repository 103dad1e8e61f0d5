/*
 * Keeps a table of live field effects keyed by a rising control number, and screens each spawn
 * against screen position, a live-count limit and fog of war, then ties optional sounds and
 * target-marker effects to it. CreateEffect runs the checks, spawns through the prefab pool (or
 * plain Instantiate when m_NoSpawn is set), links the object's CFieldEffectObject back to this
 * manager, and returns the number that UpdateEffect and DeleteEffect take later. Every frame Check
 * refreshes target markers, hides or shows objects that have a loop sound, and lets each tracked
 * object run its own deletion check. DeleteEffect ends in DespawnedInform, which drops the table
 * entry, lowers the live count and stops sounds stored under the same number.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Client;
using Ord.Client.Battle;
using Ord.Client.Render;
using Ord.Client.Render.Data;
using Ord.Client.Sound;

namespace Ord.Client.Render.Effect
{
    public class CFieldEffectManager : MonoBehaviour
    {
        /// <summary>
        /// When true, CreateEffect skips the live-count limit; ResetEffectAll sets it back to
        /// false.
        /// </summary>
        bool m_LimitBreakEffectNum = false;
        /// <summary>
        /// When true, Start skips pool setup, CreateEffect uses Instantiate instead of the prefab
        /// pool, and DeleteEffect uses Destroy instead of Despawn.
        /// </summary>
        public bool m_NoSpawn = false;
        public bool m_NoEffectPlay = false;
        public bool m_CommonEffectMode = false;
		//画面修正係数
		public float ExpandScreenLimit = 0.1f;
        /// <summary>
        /// Viewport bounds for the on-screen tests; they start at 0 and 1 and are widened by
        /// ExpandScreenLimit only when ResetEffectAll runs, e.g. 0.1 gives -0.1 to 1.1.
        /// </summary>
        float LowerScreen = 0.0f;
        float UpperScreen = 1.0f;
        public bool createPoolManager = false;

        // エフェクトプレハブの管理テーブル.
        Dictionary<int, UnityEngine.GameObject> m_dicEffectObject;

        /// <summary>
        /// Passed to CPrefabLoader.SetDefaultParam in Start, before the effect pool is initialised.
        /// </summary>
        public int m_defaultPreLoadNum = 3;
        public int m_defaultLimitNum = 10;

		//エフェクトの上限
		public int m_MaxEffectNum = 10;
        /// <summary>
        /// CreateEffect refuses an effect not marked relationMe once the live count reaches the
        /// limit; the quality setters set m_MaxEffectNum to 10, 5 or 0.
        /// </summary>
        public int m_MaxNormalAtkNum = 10;

        /// <summary>
        /// Control numbers of effects created with relationMe false, which DeleteUnimportantEffect
        /// flags for removal; DespawnedInform uses NormalAtkList membership to decide which live
        /// counter to lower.
        /// </summary>
        public List<int> UnImportantNoList;
        public List<int> NormalAtkList;

        //ループサウンド管理テーブル.
        Dictionary<int, CriAtomExPlayback> m_dicLoopSound;

        //ノンループサウンド管理テーブル.
        Dictionary<int, CriAtomExPlayback> m_dicNoLoopSound;

        // == ターゲット演出管理 ==
        private class TargetEffectManager
        {
            /// <summary>
            /// Groups the troop and map markers created under one caller-supplied ID so they can be
            /// removed together.
            /// </summary>
            public int manageID;
            public List<TargetTroopEffect> troopEffects;
            public List<TargetMapEffect> mapEffects;

            public TargetEffectManager()
            {
                Initialize();
            }

            private void Initialize()
            {
                troopEffects = new List<TargetTroopEffect>();
                mapEffects  = new List<TargetMapEffect>();
            }
            /// <summary>
            /// Clears each marker first so its minimap entry and object go away, then nulls both
            /// lists, so a cleared manager cannot be reused and callers remove it from the table
            /// right after.
            /// </summary>
            public void Clear()
            {
                // The loop variable is typed TargetTroopEffect, so the hiding Clear that also
                // removes the minimap UI runs, not the base one.
                foreach(TargetTroopEffect eff in troopEffects)
                {
                    eff.Clear();
                }
                troopEffects.Clear();
                troopEffects = null;

                foreach(TargetMapEffect eff in mapEffects)
                {
                    eff.Clear();
                }
                mapEffects.Clear();
                mapEffects = null;
            }

            /// <summary>
            /// Called every frame from Check; markers whose party lookup fails are logged and left
            /// as they are.
            /// </summary>
            public void UpdateTargetTroopEffect()
            {
                foreach(TargetTroopEffect eff in troopEffects)
                {
                    if(CPartyAgent.GetParty(eff.targetID) == null)
                    {
                        CLogMan.Log("TargetEffect:GetParty(" + eff.targetID + ")失敗");
                        continue;
                    }

                    // 部隊が全滅しているか？
                    if(CPartyAgent.GetParty(eff.targetID).GetFightingUnits() > 0)
                    {
                        // A party with at least one fighting unit keeps its marker following it; a
                        // wiped-out party has its marker cleared but the entry stays in the list.
                        eff.UpdatePos();
                    }
                    else
                    {
                        eff.Clear();
                    }
                }
            }
        }
        Dictionary<int, TargetEffectManager> m_dicTargetEffectManager;

        // ターゲットエフェクト
        class TargetEffect
        {
            protected GameObject effect;
            /// <summary>
            /// Defaults to true; each subclass constructor overwrites it with the caller's minimap
            /// flag.
            /// </summary>
            protected bool FlagMiniMap = true;
            protected string ColorText = string.Empty;

            public TargetEffect()
            {}

            public void Clear()
            {
                if(effect != null)
                {
                    Object.Destroy(effect);
                    effect = null;
                }

            }

            /// <summary>
            /// Picks the minimap colour from the instantiated object's name, testing Blue before
            /// Red, so a name holding both gives "Blue" and one holding neither gives "Other".
            /// </summary>
            protected void CalcColorText()
            {
                ColorText = "Other";
                if(effect.name.Contains("Blue"))
                {
                    ColorText = "Blue";
                }
                else if(effect.name.Contains("Red"))
                {
                    ColorText = "Red";
                }
            }
        }

        class TargetTroopEffect : TargetEffect
        {
            public int targetID;

            public TargetTroopEffect(GameObject efc, bool miniMap, int Target)
            {
                targetID = Target;
                effect = efc;
                // Places the marker at the party's current world position from CRenderData and
                // registers it on the minimap right away.
                effect.transform.localPosition = CRenderData.PartyData[Target].m_WorldPosition;
                FlagMiniMap = miniMap;
                CalcColorText();
                if(FlagMiniMap)
                {
                    CRenderManager.UIBattlePanelManager.Minimap.SetTroopsTargetUI(targetID, ColorText);
                }
            }

            /// <summary>
            /// Declared with new, so the minimap clear only happens when called through a
            /// TargetTroopEffect reference; a call through TargetEffect runs just the base destroy.
            /// </summary>
            new public void Clear()
            {
                if(FlagMiniMap)
                {
                    CRenderManager.UIBattlePanelManager.Minimap.ClearTroopsTargetUI(targetID);
                }
                base.Clear();
            }

            /// <summary>
            /// Re-reads the party's world position each frame and re-sends the minimap marker; a
            /// missing party or battle panel is logged and skipped.
            /// </summary>
            public void UpdatePos()
            {
                if(CRenderData.PartyData[targetID] == null)
                {
                    CLogMan.Log("PartyData[" + targetID + "]:Missing");
                    return;
                }

                effect.transform.localPosition = CRenderData.PartyData[targetID].m_WorldPosition;
                if(FlagMiniMap)
                {
                    if(CRenderManager.UIBattlePanelManager == null)
                    {
                        CLogMan.Log("BattlePanelManager:Missing");
                        return;
                    }
                    CRenderManager.UIBattlePanelManager.Minimap.SetTroopsTargetUI(targetID, ColorText);
                }
            }
        }

        class TargetMapEffect : TargetEffect
        {
            public TargetMapEffect(GameObject efc, bool miniMap, Vector3 pos)
            {
                effect = efc;
                effect.transform.localPosition = pos;
                FlagMiniMap = miniMap;
                CalcColorText();
                if(FlagMiniMap)
                {
                    // Map markers are registered on the minimap by their position rather than by
                    // an ID.
                    CRenderManager.UIBattlePanelManager.Minimap.SetMapTargetUI(effect.transform.localPosition, ColorText);
                }
            }

            new public void Clear()
            {
                if(FlagMiniMap)
                {
                    // The position is read before base.Clear destroys the object, because the
                    // minimap removes map markers by the same position they were registered with.
                    Vector3 vec = effect.transform.localPosition;
                    CRenderManager.UIBattlePanelManager.Minimap.ClearMapTargetUI(vec);
                }
                base.Clear();
            }
        }

        // マップ上ターゲット演出を生成.
        private GameObject InstantiateTargetEffect(string prefabName)
        {
            // Returns null on a null name, a missing child under PlayMaker/CreatetargetEffect, or
            // a child without CSkillEffectSet; otherwise it instantiates the NORMAL slot's effect
            // with no parent.
            Transform child = null;
            GameObject obj = null;
            obj = null;

            // エフェクトを取得.
            if (prefabName == null) { return null; }

            child = transform.FindChild("PlayMaker/CreatetargetEffect/" + prefabName);

            if (child == null)
            {
                CLogMan.Log("No Object");
                return null;
            }

            CSkillEffectSet set = child.GetComponent<CSkillEffectSet>();
            if (set == null)
            {
                return null;
            }

            obj = set.SkillEffectData[(int)eSkillEffect.NORMAL].m_Effect;

            GameObject effectObj = Instantiate(obj) as GameObject;
            return effectObj;
        }

        // マップ上ターゲット演出を生成.
        public void CreateTargetMapEffects(int manageID, int numMap, Vector3[] pos, string[] prefabName, bool[] miniMapFlag)
        {
            // A manager is made the first time an ID is seen, and later calls with the same ID
            // append to it; the three arrays need at least numMap entries.
            if (m_dicTargetEffectManager == null) { return; }

            // マネージャ生成.
            if(!m_dicTargetEffectManager.ContainsKey(manageID))
            {
                TargetEffectManager tEffect = new TargetEffectManager();
                tEffect.manageID = manageID;
                m_dicTargetEffectManager.Add(manageID, tEffect);
            }

            // 演出生成.
            GameObject effect = null;
            for(int mapCount = 0; mapCount < numMap; ++mapCount)
            {
                effect = InstantiateTargetEffect(prefabName[mapCount]);
                if(effect != null)
                {
                    // 演出生成成功.
                }
                else
                {
                    CLogMan.Log("Failed Create MapEffect");
                    // A marker whose prefab cannot be found is logged and skipped while the rest
                    // are still created.
                    continue;
                }

                // リストに登録.
                TargetMapEffect mapEffect = new TargetMapEffect(effect, miniMapFlag[mapCount], pos[mapCount]);
                m_dicTargetEffectManager[manageID].mapEffects.Add(mapEffect);
            }
        }

        // ユニット上ターゲット演出を生成.
        public void CreateTargetTroopEffects(int manageID, int numTroop, int[] targetIDs, string[] prefabName, bool[] miniMapFlag)
        {
            // Works like CreateTargetMapEffects but each marker tracks a party ID instead of a
            // fixed position.
            if (m_dicTargetEffectManager == null) { return; }

            // マネージャ生成.
            if (!m_dicTargetEffectManager.ContainsKey(manageID))
            {
                TargetEffectManager tEffect = new TargetEffectManager();
                tEffect.manageID = manageID;
                m_dicTargetEffectManager.Add(manageID, tEffect);
            }


            // 演出生成.
            GameObject effect = null;
            for (int troopCount = 0; troopCount < numTroop; ++troopCount)
            {
                effect = InstantiateTargetEffect(prefabName[troopCount]);
                if(effect != null)
                {
                    // 演出生成成功.
                }
                else
                {
                    CLogMan.Log("Failed Create TroopEffect");
                    continue;
                }

                // リストに登録.
                TargetTroopEffect troopEffect = new TargetTroopEffect(effect, miniMapFlag[troopCount], targetIDs[troopCount]);
                m_dicTargetEffectManager[manageID].troopEffects.Add(troopEffect);
            }
        }

        // 全てのターゲット演出を消す.
        public void DeleteAllTargetEffect()
        {
            // Keys are collected first and removed in a second loop, because removing from a
            // Dictionary while enumerating its Keys throws InvalidOperationException.
            List<int> key_list = new List<int>();

            // 全部削除.
            foreach (int key in m_dicTargetEffectManager.Keys)
            {
                (m_dicTargetEffectManager[key] as TargetEffectManager).Clear();
                key_list.Add(key);
            }

            foreach (int key in key_list)
            {
                m_dicTargetEffectManager.Remove(key);
            }
        }

        // Managerを消して、全てのターゲット演出を消す.
        public void DeleteTargetEffect(int DeleteNum, int[] DeleteIDArray)
        {
            // Only the first DeleteNum IDs are read, and IDs with no manager are ignored.
            for (int i = 0; i < DeleteNum; ++i)
            {
                int key = DeleteIDArray[i];
                if (m_dicTargetEffectManager.ContainsKey(key))
                {
                    (m_dicTargetEffectManager[key] as TargetEffectManager).Clear();
                    m_dicTargetEffectManager.Remove(key);
                }
            }
        }

		//エフェクト

		public void SetEffectQuality_High()
		{
			SetCommonEffectMode(false);
			// Each quality level sets only the common-mode flag and the effect limit; at Low the
			// limit is 0, so every effect not marked relationMe is refused unless the limit break
			// is on.
			SetMaxEffectNum(10);
			
		}
		public void SetEffectQuality_Middle()
		{
			SetCommonEffectMode(true);
			SetMaxEffectNum(5);
		}
		public void SetEffectQuality_Low()
		{
			SetCommonEffectMode(true);
			SetMaxEffectNum(0);
		}
		
		public void SetMaxEffectNum(int num)
		{
			m_MaxEffectNum = num;
		}
		
		public void SetCommonEffectMode(bool common)
		{
			m_CommonEffectMode = common;
		}
		public void SetNoEffectPlay(bool no)
		{
			m_NoEffectPlay = no;
			// Turning play off flags every tracked effect for deletion; the objects actually go
			// once Check runs their DestroyCheck and any particle wait ends, while CreateEffect
			// returns -1 until ResetData clears the flag.
			if(m_NoEffectPlay)
			{
				ClearEffectAll();
			}
		}

        // 現在のエフェクト数.
        public int m_nowEffectNum = 0;
        /// <summary>
        /// Only changed by CreateEffect and DespawnedInform; the statistics below are for debug
        /// display, and ResetEffectAll zeroes most of them but not the live counts, the peak or
        /// m_CalledSoundNum.
        /// </summary>
        public int m_nowNormalAtkNum = 0;

        // エフェクト呼び出し回数.
        public int m_calledEffectNum = 0;

        // 呼び出し失敗回数.
        public int m_failedEffectNum = 0;

        // 画面外で失敗.
        public int m_CountOutOfScreen = 0;

        //　生成数上限突破で失敗.
        public int m_CountOverTotalLimit = 0;

        //　見えない場所で失敗.
        public int m_CountFogOfWar = 0;

        //　生成失敗.
        public int m_CountCantSpawn = 0;

        // 最大同時生成数.
        public int m_peekEffectNum = 0;

        //　各スイッチが呼ばれた回数.
        public int m_CalledRelationNum = 0;

        //　生成失敗.
        public int m_FailedRelationNum = 0;

        //　生成成功.
        public int m_SucceedRelationNum = 0;

        //　呼ばれたループサウンド回数.
        public int m_LoopSoundNum = 0;

        //　サウンドが呼ばれなかった回数.
        public int m_NullSoundNum = 0;

        //　サウンド呼び出し回数.
        public int m_CalledSoundNum = 0; 


        /// <summary>
        /// Every table is created here, and the other methods use them without null checks.
        /// </summary>
        private void Awake()
        {
            m_dicEffectObject = new Dictionary<int, UnityEngine.GameObject>();

            UnImportantNoList = new List<int>();
            NormalAtkList = new List<int>();

            m_dicLoopSound = new Dictionary<int, CriAtomExPlayback>();
            m_dicNoLoopSound = new Dictionary<int, CriAtomExPlayback>();

            // マップ上ターゲット演出.
            m_dicTargetEffectManager = new Dictionary<int, TargetEffectManager>();
        }

        //--初期化--//
        private void Start()
        {
            // With m_NoSpawn set, no pool and no root object are looked up, matching
            // CreateEffect's Instantiate path.
            if( m_NoSpawn ) { return; }

            // 配置場所の親オブジェクト.
            m_hRootEffectPool = GameObject.Find("EffectPoolObjects");

            // ローディング軽量化のためにPoolManagerの中身を外に出しました。
            if (createPoolManager)
            {
                // The pool manager prefab is loaded from Resources and instantiated only when
                // createPoolManager is set.
                var PoolManager = (GameObject)UnityEngine.Resources.Load("PoolManagerTest");
                Instantiate(PoolManager);
            }

            // プレハブローダーを初期化.
            CPrefabLoader.Instance.SetDefaultParam(m_defaultPreLoadNum, m_defaultLimitNum);
            CPrefabLoader.Instance.InitPrefabPool("AssetBundles/Effect/Prefabs");
        }

        //--更新--//
        private void Update()
        {
            // Check runs every frame, so flagged effects and target markers are handled without
            // any other caller.
            Check();
            if( CDebugParam.Instance != null )
            {
                if (CDebugParam.Instance.DispEffectNum == true)
                {
                    CDebugText.AddText("EffectNum:" + m_nowEffectNum + "/" + m_MaxEffectNum);
                }
            }
        }

        //エフェクト突破許可フラグ
        public void LimitBreakEffectNum(bool limitbreak)
        {
            m_LimitBreakEffectNum = limitbreak;
        }
        public void Check()
        {
            //ターゲット演出の更新.
            foreach (int key in m_dicTargetEffectManager.Keys)
            {
                (m_dicTargetEffectManager[key] as TargetEffectManager).UpdateTargetTroopEffect();
            }

            // Only effects that have a loop sound get their visibility switched here; other
            // effects stay as they are.
            foreach (int key in m_dicLoopSound.Keys)
            {
                if (m_dicEffectObject.ContainsKey(key) == true)
                {
                    Vector3 screenPoint = UnityEngine.Camera.main.WorldToViewportPoint(m_dicEffectObject[key].transform.position);
                    // isOutScreen starts true and becomes false when the viewport point is outside
                    // the bounds or, unless the object ignores fog of war, its position fails the
                    // fog check; false hides the object, e.g. x 1.2 with an upper bound of 1.1.
                    bool isOutScreen = true;
                    if (screenPoint.x < LowerScreen) isOutScreen = false;
                    if (screenPoint.x > UpperScreen) isOutScreen = false;
                    if (screenPoint.y < LowerScreen) isOutScreen = false;
                    if (screenPoint.y > UpperScreen) isOutScreen = false;
                    if (CRenderManager.FoW != null && CRenderManager.FoW.FowArea != null)
                    {
                        if( m_dicEffectObject[key].GetComponent<CFieldEffectObject>().m_bIgnoreFOW == false )
                        {
                            if (CRenderManager.FoW.FowArea.CheckFogStatus(m_dicEffectObject[key].transform.position) == false)
                            {
                                isOutScreen = false;
                            }
                        }
                    }
                    if (isOutScreen == false)
                    {
                        m_dicEffectObject[key].SetActive(false);
                    }
                    else
                    {
                        m_dicEffectObject[key].SetActive(true);
                    }
                }
            }

            //全部のディクショナリを回して、すでに死亡フラグが立っているパーティクルを消す
            List<int> nowDictionaryKey = new List<int>(m_dicEffectObject.Keys);
            foreach (int key in nowDictionaryKey)
            {
                if( m_dicEffectObject.ContainsKey(key) == true )
                {
                    m_dicEffectObject[key].GetComponent<CFieldEffectObject>().DestroyCheck();
                }
            }
        }
        public void ResetData()
        {
            // Stops every loop and one-shot sound and empties both tables, then removes all
            // effects and turns effect play back on.
            foreach (int key in m_dicLoopSound.Keys)
            {
                CSoundMan.Stop(m_dicLoopSound[key],false);
                m_LoopSoundNum--;
            }
            m_dicLoopSound.Clear();
            foreach (int key in m_dicNoLoopSound.Keys)
            {
                CSoundMan.Stop(m_dicNoLoopSound[key], false);
            }
            m_dicNoLoopSound.Clear();

            ResetEffectAll();
            
            m_NoEffectPlay = false;
        }

        /// <summary>
        /// 生成関数
        /// </summary>
        /// <param name="relationMe">自分に関係あるかどうか</param>
        /// <param name="obj">エフェクト</param>
        /// <param name="pos">ポジション</param>
        /// <param name="degAngle">角度(ローカル)</param>
        /// <param name="scale">スケール</param>
        /// <param name="parent">親</param>
        /// <param name="sound">サウンド</param>
        /// <param name="soundloop">音のループ</param>
        /// <returns></returns>
        public int CreateEffect(bool relationMe, GameObject obj, Vector3 pos, float degAngle, Vector3 scale, GameObject parent, string sound, bool soundloop,bool bIgnoreFOW)
        {
            if (obj == null)
            {
                CLogMan.Log("CreateEffect null object !");
                ConsoleInput.AddText("CreateEffect null object !");
            }
            // Counted before any check, so refused calls are included.
            m_calledEffectNum++;

            // エフェクトを出さない設定の場合.
            if (m_NoEffectPlay) { return -1; }

            bool normalAtk = false;

            bool parameter = false;

            // A relationMe effect skips all three gates below (screen, count and fog of war) and
            // is only counted as a relation call.
            if (relationMe)
            {
                parameter = true;
                m_CalledRelationNum++;
            }

            //パラメータがあるか
            if (parameter == false)
            {
                //エフェクトの生成位置が画面内か
                Vector3 screenPoint;

                if (parent != null)
                {
                    // With a parent, pos is an offset rotated by the parent's rotation and added
                    // to its position to get the world point tested; the parent's scale is not
                    // applied.
                    screenPoint = UnityEngine.Camera.main.WorldToViewportPoint(parent.transform.position + (parent.transform.rotation * pos));
                }
                else
                {
                    screenPoint = UnityEngine.Camera.main.WorldToViewportPoint(pos);
                }


                // Each axis is tested against the widened bounds, e.g. a viewport y of 1.15 with
                // bounds -0.1 to 1.1 is refused and counted as out of screen.
                if (screenPoint.x < LowerScreen)
                {
                    m_failedEffectNum++;
                    m_CountOutOfScreen++;
                    if (relationMe)
                    {
                        m_FailedRelationNum++;
                    }
                    return -1;
                }
                if (screenPoint.x > UpperScreen)
                {
                    m_failedEffectNum++;
                    m_CountOutOfScreen++;
                    if (relationMe)
                    {
                        m_FailedRelationNum++;
                    }
                    return -1;
                }
                if (screenPoint.y < LowerScreen)
                {
                    m_failedEffectNum++;
                    m_CountOutOfScreen++;
                    if (relationMe)
                    {
                        m_FailedRelationNum++;
                    }
                    return -1;
                }
                if (screenPoint.y > UpperScreen)
                {
                    m_failedEffectNum++;
                    m_CountOutOfScreen++;
                    if (relationMe)
                    {
                        m_FailedRelationNum++;
                    }
                    return -1;
                }

                //エフェクト数が上限突破をチェックして出来るか
                if (m_LimitBreakEffectNum == false)
                {
                    if (normalAtk == true)
                    {
                        if (m_nowNormalAtkNum >= m_MaxNormalAtkNum)
                        {
                            m_failedEffectNum++;
                            m_CountOverTotalLimit++;
                            return -1;
                        }
                    }
                    else
                    {
                        // The test uses >=, so with a limit of 5 and 5 live effects the sixth is
                        // refused.
                        if (m_nowEffectNum >= m_MaxEffectNum)
                        {
                            m_failedEffectNum++;
                            m_CountOverTotalLimit++;
                            return -1;
                        }
                    }

                }
                //FOWのチェック
                if (CRenderManager.FoW != null && CRenderManager.FoW.FowArea != null)
                {
                    if (parent != null)
                    {
                        if (CRenderManager.FoW.FowArea.CheckFogStatus(parent.transform.position + (parent.transform.rotation * pos)) == false)
                        {
                            m_failedEffectNum++;
                            m_CountFogOfWar++;
                            return -1;
                        }
                    }
                    else
                    {
                        if (CRenderManager.FoW.FowArea.CheckFogStatus(pos) == false)
                        {
                            m_failedEffectNum++;
                            m_CountFogOfWar++;
                            return -1;
                        }
                    }
                }
            }



            // エフェクト生成.
			GameObject effectObj;
			if(m_NoSpawn)
			{
				// Position and rotation are set in world space before reparenting, and assigning
				// transform.parent keeps that world pose.
				effectObj = Instantiate(obj, pos, Ord.Client.CMath.DegtoQuat(degAngle) ) as GameObject;
				effectObj.transform.localScale = scale;
                if (parent == null)
                {
                    effectObj.transform.parent = gameObject.transform;
                }
                else
                {
                    effectObj.transform.parent = parent.transform;
                }
			}
			else
			{
                if (parameter == true)
                {
                    // A relationMe spawn asks the pool loader to lift its limit for this spawn; it
                    // is switched off again after a successful spawn.
                    CPrefabLoader.Instance.SetLimitBreak(true);
                }
                // ここから共通.

                if (parent != null)
                {
                    effectObj = CPrefabLoader.Instance.SpawnWithParent("EffectPool", obj, parent, pos, degAngle, scale);
                }
                else
                {
                    effectObj = CPrefabLoader.Instance.Spawn("EffectPool", obj, gameObject, pos, degAngle, scale);
                }
			}
            // A failed spawn returns -1 without taking a control number.
            if (effectObj == null)
            {
                m_failedEffectNum++;
                m_CountCantSpawn++;
                if (relationMe)
                {
                    m_FailedRelationNum++;
                }
                return -1;
            }

            // The back-reference lets the object delete itself through this manager and report
            // despawns.
            effectObj.GetComponent<CFieldEffectObject>().m_CFieldffectManager = this;
            int returnNo=-1;
            // Numbers start at 1 and rise by one, so -1 is free to signal failure; ResetEffectAll
            // restarts them.
            returnNo = GetControllNo();

            // Dictionary.Add throws on a duplicate key, which relies on numbers not being reused
            // while their entries remain.
            m_dicEffectObject.Add(returnNo, effectObj);
            effectObj.GetComponent<CFieldEffectObject>().m_ControllNo = returnNo;
            effectObj.GetComponent<CFieldEffectObject>().m_bIgnoreFOW = bIgnoreFOW;



            if (normalAtk == true)
            {
                m_nowNormalAtkNum++;
                NormalAtkList.Add(returnNo);
            }
            else
            {
                m_nowEffectNum++;

                // マックスエフェクト数を更新.
                if (m_peekEffectNum < m_nowEffectNum)
                {
                    m_peekEffectNum = m_nowEffectNum;
                }
            }

            //自分に関係あるかで変える
            //自分に関係ない場合は消去しやすいように別リストに格納
            if (relationMe == false)
            {
                UnImportantNoList.Add(returnNo);
            }

            if( ( m_NoSpawn == false ) && ( parameter == true) )
            {
                m_SucceedRelationNum++;
                CPrefabLoader.Instance.SetLimitBreak(false);
            }

            // A null sound only bumps m_NullSoundNum, and an empty string plays nothing and counts
            // nothing.
            if (sound != null)
            {
                //非ループサウンドか
                if (soundloop == false)
                {
                    if (sound.Equals(string.Empty) == false)
                    {
                        CriAtomExPlayback noLoopSound = CSoundMan.Play(sound);

                        m_dicNoLoopSound.Add(returnNo, noLoopSound);
                        m_CalledSoundNum++;
                    }
                }
                //ループサウンド
                else
                {
                    if (sound.Equals(string.Empty) == false)
                    {
                        // Loop sounds are kept so Check can toggle their effect's visibility and
                        // DespawnedInform or ResetData can stop them.
                        CriAtomExPlayback loopSound = CSoundMan.Play(sound);
                        m_dicLoopSound.Add(returnNo, loopSound);
                        m_LoopSoundNum++;
                        m_CalledSoundNum++;
                    }
                }
            }
            else
            {
                m_NullSoundNum++;
            }
            return returnNo;
        }
        /// <summary>
        /// 生成関数
        /// </summary>
        /// <param name="obj">エフェクト</param>
        /// <param name="pos">ポジション</param>
        /// <param name="degAngle">角度</param>
        /// <param name="scale">スケール</param>
        /// <returns></returns>
        public int CreateEffect(GameObject obj, Vector3 pos, float degAngle, Vector3 scale, GameObject parent = null)
        {
            // Treated as relationMe, so it bypasses the screen, count and fog gates, plays no
            // sound and does not ignore fog of war.
            return CreateEffect(true, obj, pos, degAngle, scale, parent, string.Empty, false,false);
        }

        /// <summary>
        /// 更新関数
        /// </summary>
        /// <param name="effectNo">管理番号</param>
        /// <param name="pos">座標</param>
        /// <param name="degAngle">角度</param>
        /// <param name="scale">スケール</param>
        public void UpdateEffect(int effectNo, Vector3 pos, float degAngle, Vector3 scale)
        {
            // Unknown numbers are ignored; an entry holding a destroyed or null object is logged
            // and skipped.
            if (m_dicEffectObject.ContainsKey(effectNo) == false) return;
            UnityEngine.GameObject itemObject = m_dicEffectObject[effectNo];
			if(itemObject==null)
			{
				Debug.Log("Not found EffectNo: "+effectNo);
				return;
			}
			// A parented object only gets its local position, with no transform rotation; an
			// unparented one gets world position and the yaw as its Y euler angle.
			if (itemObject.transform.parent != null)
			{
				itemObject.transform.localPosition = pos;
			}
            else
			{
				itemObject.transform.position = pos;
				Vector3 angle = Vector3.zero;
				angle.y = degAngle;
				itemObject.transform.eulerAngles = angle;
            }
			itemObject.transform.localScale = scale;
			// The angle is also written to every child particle system's start rotation.
			RotationParticle( degAngle, itemObject );
        }

		/// <summary>
		/// 更新関数・合成座標編
		/// </summary>
		/// <param name="effectNo">管理番号</param>
		/// <param name="from">FROM座標</param>
		/// <param name="to">TO座標</param>
		/// <param name="point">位置ポイント(0 < point < 1.0)</param>
		/// <param name="degAngle">角度</param>
		/// <param name="scale">スケール</param>
		public void UpdateEffect(int effectNo, Vector3 from, Vector3 to, float point, float degAngle, Vector3 scale)
		{
			if (m_dicEffectObject.ContainsKey(effectNo) == false) return;
			UnityEngine.GameObject itemObject = m_dicEffectObject[effectNo];
			if(itemObject==null)
			{
				Debug.Log("Not found EffectNo: "+effectNo);
				return;
			}

			Vector3 target;
			// Unclamped linear interpolation in world space, e.g. from (0,0,0) to (8,0,4) at point
			// 0.25 gives (2,0,1); the transform's rotation is not touched.
			target = ( to - from ) * point + from;
			itemObject.transform.position = target;
								
			itemObject.transform.localScale = scale;
			RotationParticle( degAngle, itemObject );
		}
		
		/// <summary>
        /// 全エフェクト削除
        /// </summary>
        public void ClearEffectAll()
        {
			// Only sets each object's deletion flag; the real removal happens in later Check calls
			// once any particle wait has ended.
			foreach(int key in m_dicEffectObject.Keys)
			{
				if(m_dicEffectObject[key]==null){ continue; }
				
				m_dicEffectObject[key].GetComponent<CFieldEffectObject>().ForceDelete();
			}

        }

        /// <summary>
        /// 全エフェクト削除
        /// </summary>
        public void ResetEffectAll()
        {
            m_LimitBreakEffectNum = false;

            // Keys are collected first because DeleteEffect removes entries through
            // DespawnedInform; entries holding null are skipped and stay in the table.
            List<int> deleteKeys = new List<int>();
			foreach(int key in m_dicEffectObject.Keys)
			{
				if(m_dicEffectObject[key]==null){ continue; }
                deleteKeys.Add(key);
			}
            foreach(int key in deleteKeys)
            {
                DeleteEffect(key);
            }

            // Control numbering restarts, so the next effect gets number 1.
            m_ControllID = 0;

            m_failedEffectNum = 0;
            m_calledEffectNum = 0;
            
            m_CountOutOfScreen = 0;
            m_CountCantSpawn = 0;
            m_CountOverTotalLimit = 0;
            m_CountFogOfWar = 0;

            m_CalledRelationNum = 0;
            m_FailedRelationNum = 0;
            m_SucceedRelationNum = 0;

            m_LoopSoundNum = 0;
            m_NullSoundNum = 0;

            //エフェクト画面外サイズを画面サイズから拡張する
            UpperScreen = 1.0f + ExpandScreenLimit;
            LowerScreen = -(0.0f + ExpandScreenLimit);

        }

        /// <summary>
        /// エフェクト削除
        /// </summary>
        /// <param name="effectNo">エフェクト番号</param>
        public void DeleteEffect(int effectNo)
        {
            // 管理テーブルに存在するかを確認する.
            if (m_dicEffectObject.ContainsKey(effectNo))
            {
                //（削除）もともと存在しない場合は
                if (m_dicEffectObject[effectNo] == null)
                {
                    // An entry holding null is left in the table untouched.
                    return;
                }
				if(m_NoSpawn)
				{
					Destroy(m_dicEffectObject[effectNo]);
				}
				else
				{
					//データを削除し、エフェクトをデスポーン.
                    CPrefabLoader.Instance.Despawn("EffectPool", m_dicEffectObject[effectNo] ,m_hRootEffectPool);
                                        
                }

                // DespawnedInform must run before the removal from NormalAtkList below, since it
                // reads that membership to choose which live counter to lower.
                DespawnedInform(effectNo);

                UnImportantNoList.Remove(effectNo);
                NormalAtkList.Remove(effectNo);
            }

        }

        //弱いエフェクトを消す
        public void DeleteUnimportantEffect()
        {
            // IDs no longer in the table are skipped, and effects already deleted are never taken
            // off this list except by DeleteEffect.
            foreach (int key in UnImportantNoList)
            {
                //存在しない番号は飛ばす。
                if (m_dicEffectObject.ContainsKey(key) == false) { continue; }
				// ForceDelete only sets a flag, so entries stay in the table until Check deletes
				// them.
				m_dicEffectObject[key].GetComponent<CFieldEffectObject>().ForceDelete();
            }
        }
        public void DespawnedInform(int effectNo)
        {
            // Numbers no longer in the table are ignored, so a second report for the same number,
            // such as from CFieldEffectObject.OnDespawned, changes nothing.
            if (m_dicEffectObject.ContainsKey(effectNo))
            {
                //エフェクトのデータオブジェクト自体は変えなくそうするため、nullではなく削除する
                m_dicEffectObject.Remove(effectNo);
                // もしも通常攻撃エフェクトだった場合
                if (NormalAtkList.Contains(effectNo))
                {
                    m_nowNormalAtkNum--;

                }

                else
                {
                    m_nowEffectNum--;
                }


                //サウンドも削除する
                if (m_dicLoopSound.ContainsKey(effectNo))
                {
                    CSoundMan.Stop(m_dicLoopSound[effectNo],false);
                    m_dicLoopSound.Remove(effectNo);
                    m_LoopSoundNum--;
                }
                if (m_dicNoLoopSound.ContainsKey(effectNo))
                {
                    CSoundMan.Stop(m_dicNoLoopSound[effectNo], false);
                    m_dicNoLoopSound.Remove(effectNo);
                    
                }

            }
        }

        // エフェクトのルートObj.
        public GameObject m_hRootEffectPool = null;

        int m_ControllID = 0;

        //エフェクトの管理番号取得
        private int GetControllNo()
        {
            // Pre-increment, so after a reset the first number handed out is 1.
            m_ControllID++;
            return m_ControllID;
        }

        // 回転処理.
        private void RotationParticle(float degAngle, GameObject rotateObject)
        {
            // Inactive children are included, and degrees become radians, e.g. 90 gives about
            // 1.5708.
            var particles = rotateObject.GetComponentsInChildren<ParticleSystem>(true);
			foreach(ParticleSystem ps in particles)
			{
                ps.startRotation = degAngle * Mathf.Deg2Rad;
            }
            
        }
    }
}
