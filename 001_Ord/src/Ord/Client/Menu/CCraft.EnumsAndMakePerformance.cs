/*
 * Runs the craft result performance. coMakePerformance looks up the unit list entry, chooses the
 * standard or skin performance window, and caches its potential panel, particles, tweens and
 * particle start delays for later use when the show is skipped. It then picks the unit's voice cue
 * and refreshes the evolution potential info. Next it requests the large illustration from the
 * asset bundle manager and waits frame by frame for it. Finally it applies the detail frame and
 * hands off to coMakeUnitPerformance in a separate coroutine.
 */
namespace Ord.Client.Menu {
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using UnityEngine;

	using HutongGames.PlayMaker;
	using HutongGames.PlayMaker.Actions;

	using Ord.Common;
	using Ord.Common.Enum;

	public partial class CCraft : MonoBehaviour {

		/// <summary>
		/// Screen states of the craft menu, covering craft, evolution tree, synthesis (DESTRUCTION)
		/// and growth flows with their confirmation, performance and sort sub-states.
		/// </summary>
		public enum eCRAFTSTATE : int {
			CRAFTMODE = 0,							// クラフトモード選択
			WAIT,									// ユニット表示商品獲得
			TREESELECT,								// 進化ツリーのどこから見るか選択
			TREE,									// 進化ツリー
			TREEDETAIL,								// 進化先情報
			MAKEPERFORMANCE,						// クラフト演出
			CRAFTSHARE,								// クラフトシェア
			DESTRUCTION,							// 合成のベース選択
			DESTRUCTIONCONFIRMATION,				// 素材選択
			DESTRUCTIONPERFORMANCE,					// 合成演出
			DESTRUCTIONSORT,						// 合成素材リスト並び替え
			GROWTH,									// 育成のベース選択
			GROWTHSELECT,							// 素材選択
			GROWTHSELECTDETAIL,						// 素材選択画面詳細
			GROWTHPERFORMANCE,						// 育成演出
			GROWTHSORT,								// 育成素材リスト並び替え
		};

		/// <summary>
		/// デッキ並び替え
		/// </summary>
		public enum eDECKSORT : byte {
			ACQUISITION = 0,	/**< 獲得順 */
			ATTACK,				/**< 攻撃力 */
			HIGH_COST,			/**< 高コスト */
			HP,					/**< HP */
			LOW_COST,			/**< 低コスト */
			RARE,				/**< レアリティ */
			TYPE,				/**< タイプ */
			UPBRINGING,			/**< 育成回数 */
			UNITNO,				/**< ユニットNo */
			TRIBE,				/**< 種族 */
			NONE,				/**< なし */
			/// <summary>
			/// MAX comes after NONE, so its integer value equals the count of the entries before it
			/// (11).
			/// </summary>
			MAX,
		};

		/// <summary>
		/// クラフト演出
		/// </summary>
		IEnumerator coMakePerformance( int unitListID, List<int> exPoteIDAry, System.Action cbAction )
		{
			/** ユニットリスト情報取得 */
			MUnitListMasterData unitListMaster;
			// The return value is ignored, and the code below reads unitListMaster directly.
			MUnitListMaster.Instance.TryGetMasterData( unitListID, out unitListMaster );
			/** クラフトモードWindowの取得 */
			if ( unitListMaster.Id_skin == 0 )
			{
				// An Id_skin of 0 selects the standard performance window, and any other value
				// selects the SA variant.
				this.m_oCraftPerformance = transform.FindChild("UI_UnitCraft_Performance").gameObject;
			}else
			{
				this.m_oCraftPerformance = transform.FindChild("UI_UnitCraft_PerformanceSA").gameObject;
			}

			this.m_oPerformanceEffect = this.m_oCraftPerformance.transform.FindChild("First_Effect").gameObject;

			//	スキップなしで演出を行う場合は、最初に実行しておく
			this.m_oCraftPotencial = m_oCraftPerformance.transform.FindChild("Potential_Production").gameObject;
			this.m_lCraftPotencialName = this.m_oCraftPotencial.transform.FindChild("BG 2/Potential_Name").GetComponent<UILabel>();
			this.m_lCraftPotencialDescription = this.m_oCraftPotencial.transform.FindChild("BG 2/Description").GetComponent<UILabel>();
			this.m_texCraftPotential = this.m_oCraftPotencial.transform.FindChild("BG 2/Icon").GetComponent<UITexture>();
			// ポテンシャル
			this.m_oCraftPotencial.SetActive(false);

			//	中心エフェクト再生用
			this.m_aryCreateParticeWhenSkip = this.m_oCraftPerformance.transform.FindChild("Craft_Production_Unit").GetComponentsInChildren<ParticleSystem>();

			//	スキップ時にtween再生完了させるため時間保存
			this.m_aryTweenerPerformance = m_oCraftPerformance.GetComponentsInChildren<UITweener>(true);
			// These two arrays run parallel to m_aryTweenerPerformance, so index i holds the delay
			// and duration of tweener i.
			this.m_aryDelayPerformance = new float[this.m_aryTweenerPerformance.Length];
			this.m_aryDurationPerformance = new float[this.m_aryTweenerPerformance.Length];
			for ( int iCnt = 0 ; iCnt < this.m_aryTweenerPerformance.Length ; ++iCnt )
			{
				this.m_aryDelayPerformance[ iCnt ] = this.m_aryTweenerPerformance[ iCnt ].delay;
				this.m_aryDurationPerformance[ iCnt ] = this.m_aryTweenerPerformance[ iCnt ].duration;
			}

			//	スキップ時にパーティクル再生終了時間を飛ばすため時間保存
			ParticleSystem[] particleALlListPerformance = m_oCraftPerformance.GetComponentsInChildren<ParticleSystem>(true);
			// Index i holds the start delay of particle system i, in the order
			// GetComponentsInChildren(true) returned them.
			this.m_aryCreatePerformanceParticleDelay = new float[ particleALlListPerformance.Length ];
			for ( int iCnt = 0 ; iCnt < particleALlListPerformance.Length ; ++iCnt )
			{
				this.m_aryCreatePerformanceParticleDelay[ iCnt ] = particleALlListPerformance[ iCnt ].startDelay;
			}

			#region 声
			// The cue stays empty when there is no voice entry or its Cue_id_5 holds the "none"
			// marker.
			string cue = string.Empty;

			MUnitVoiceMasterData voiceMaster;
			MUnitVoiceMaster.Instance.TryGetMasterData( unitListMaster.Id_from_unit_status, out voiceMaster );
			if ((voiceMaster != null) && (voiceMaster.Cue_id_5 != "none")) 
			{
				cue = voiceMaster.Cue_id_5;
			}
			#endregion

			//	進化可能回数情報更新
			this.InitMakeUnitExPotential( unitListID, GetExPoteIDAry() );

			#region 演出開始
			MUnitMasterData unitMaster;
			MUnitMaster.Instance.TryGetMasterData( unitListMaster.Id_from_unit_status, out unitMaster );
			// ユニット名

			this.m_sMakeUnit = TextManager.Instance.GetText( eTEXT.UNIT_NAME, unitListMaster.ID );
			// ユニットレアリティ
			string rarity = string.Empty;
			// The rarity text comes from the unit master, not the unit list entry. The new-rare
			// flag combines that rarity with m_bNewUnit.
			rarity = GetRarityString( (eRARITY)unitMaster.Rarity );
			this.m_bNewRareUnit = IsNewRareUnit( ( eRARITY )unitMaster.Rarity, m_bNewUnit );

			Transform detailsFrame = this.m_oCraftPerformance.transform.FindChild("Craft_Production_Unit/UI_Unit_details/Details");
			Transform detailsFrameFlash = this.m_oCraftPerformance.transform.FindChild("Craft_Production_Unit/UI_Unit_details/UnitFlash");

			// Both values are reset here so the wait loop below cannot end early on a result left
			// over from an earlier run.
			this.m_bGetPerformancetex = false;
			this.m_texPerformance = null;

			UITexture unitTexture = this.m_cUnitStoneMain.GetIllust();
			// The bundle name and asset name are both the card id plus "_L", so card "abc"
			// requests "abc_L".
			this.m_texPerformance = (Texture2D)CAssetBundleManager.Instance.DownloadAndGetAsset( ( unitListMaster.Id_card + "_L" ), ( unitListMaster.Id_card + "_L" ), GetDetailsTex, 100, true );

			// The loop ends once a texture has been returned or m_bGetPerformancetex becomes true.
			// Nothing in this method sets that flag, so it relies on other code such as
			// GetDetailsTex.
			while( ( false == this.m_bGetPerformancetex ) && ( this.m_texPerformance == null ) )
			{
				yield return 0;
			}

			//	DLしていたらメモリ上に乗せておく
			if ( this.m_texPerformance != null ) 
			{
				// When no texture arrived, the illustration already on the stone keeps its current
				// texture.
				unitTexture.mainTexture = this.m_texPerformance;
			} 

			ChangeFrameMakeUnit( detailsFrame, detailsFrameFlash, (eUNIT_TYPE)unitMaster.Type, rarity, unitTexture );

			// This method returns right after starting the performance, so code that yields on
			// coMakePerformance does not wait for the show to finish.
			this.StartCoroutine( this.coMakeUnitPerformance( this.m_fMakeUnitPerformanceSkipTime, cue ) );
			#endregion
		}

	}
}
