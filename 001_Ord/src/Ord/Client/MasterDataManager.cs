/*
 * Loads the client's master data tables and the language text table, once per call to
 * ReadMasterData. Each table is found through its master's singleton Instance, and its path is
 * built as "MasterData/" plus that master's Filename. The data is read from the asset bundle
 * dictionary on CStartUp_AssetBundle when that dictionary has any entries, and from Unity
 * Resources otherwise. A table that fails to load only logs an error, and loading moves on to the
 * next table. MasterDataUtility.Reset runs once, after every table has been tried.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.PlayerData;

namespace Ord.Client {
	public class MasterDataManager {
		/// <summary>
		/// Root folder for every master data path. ReadMasterData and ReadTextData each read it
		/// into a local at the start of the call, and PathCombine joins it to a file name with "/".
		/// </summary>
		private static string masterDataDirectory = "MasterData";

		// マスターデータを読込
		public static void ReadMasterData( string lang ) {
			// Logs the directory so the root of every path below shows up once per load.
			Debug.Log( "ReadMasterData Start DataDir=" + masterDataDirectory );
			// A local copy, so every block in this call joins against the same directory value.
			string dataDirectory = masterDataDirectory;

			// 言語データを設定
			ReadTextData( lang );

			//MAwarrecordMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MAwarrecordMaster.Instance.Filename );
				// Each block logs its path through CLogMan before the read and reports failure
				// through Debug.LogError after it, so a failed table shows its full path in the
				// log just above the error.
				CLogMan.Log( "MAwarrecordMaster = " + filePath );
				// The type argument must be the row type for the master passed in, because
				// ReadMasterData<T> takes an OrdMaster<T>. A new table needs a new block here that
				// names both its master type and its row type.
				if( !ReadMasterData<Ord.Common.MAwarrecordMasterData>( MAwarrecordMaster.Instance, filePath ) ) {
                    // A failure is only logged and the method does not return. The blocks that
                    // follow still run, so one missing or unreadable file does not stop the rest
                    // of the tables from loading.
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MBattlelogMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MBattlelogMaster.Instance.Filename );
				CLogMan.Log( "MBattlelogMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MBattlelogMasterData>( MBattlelogMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MBattlepointMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MBattlepointMaster.Instance.Filename );
				CLogMan.Log( "MBattlepointMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MBattlepointMasterData>( MBattlepointMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MBoostItemMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MBoostItemMaster.Instance.Filename );
				CLogMan.Log( "MBoostItemMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MBoostItemMasterData>( MBoostItemMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MCollectionUnitMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MCollectionUnitMaster.Instance.Filename );
				CLogMan.Log( "MCollectionUnitMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MCollectionUnitMasterData>( MCollectionUnitMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MCpuMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MCpuMaster.Instance.Filename );
				CLogMan.Log( "MCpuMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MCpuMasterData>( MCpuMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MCraftMaterialMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MCraftMaterialMaster.Instance.Filename );
				CLogMan.Log( "MCraftMaterialMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MCraftMaterialMasterData>( MCraftMaterialMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MCraftTreeMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MCraftTreeMaster.Instance.Filename );
				CLogMan.Log( "MCraftTreeMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MCraftTreeMasterData>( MCraftTreeMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MDailyChallengeMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MDailyChallengeMaster.Instance.Filename );
				CLogMan.Log( "MDailyChallengeMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MDailyChallengeMasterData>( MDailyChallengeMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MEmotionMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MEmotionMaster.Instance.Filename );
				CLogMan.Log( "MEmotionMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MEmotionMasterData>( MEmotionMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MEnergyBottleMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MEnergyBottleMaster.Instance.Filename );
				CLogMan.Log( "MEnergyBottleMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MEnergyBottleMasterData>( MEnergyBottleMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MEventButtonMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MEventButtonMaster.Instance.Filename );
				CLogMan.Log( "MEventButtonMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MEventButtonMasterData>( MEventButtonMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MEventPointRankMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MEventPointRankMaster.Instance.Filename );
				CLogMan.Log( "MEventPointRankMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MEventPointRankMasterData>( MEventPointRankMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MExtraPotentialMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MExtraPotentialMaster.Instance.Filename );
				CLogMan.Log( "MExtraPotentialMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MExtraPotentialMasterData>( MExtraPotentialMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MGachaListMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MGachaListMaster.Instance.Filename );
				CLogMan.Log( "MGachaListMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MGachaListMasterData>( MGachaListMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MGhostMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MGhostMaster.Instance.Filename );
				CLogMan.Log( "MGhostMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MGhostMasterData>( MGhostMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MGimmickInfoMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MGimmickInfoMaster.Instance.Filename );
				CLogMan.Log( "MGimmickInfoMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MGimmickInfoMasterData>( MGimmickInfoMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MGimmickSetMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MGimmickSetMaster.Instance.Filename );
				CLogMan.Log( "MGimmickSetMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MGimmickSetMasterData>( MGimmickSetMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MGodLevelMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MGodLevelMaster.Instance.Filename );
				CLogMan.Log( "MGodLevelMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MGodLevelMasterData>( MGodLevelMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MGodRankMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MGodRankMaster.Instance.Filename );
				CLogMan.Log( "MGodRankMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MGodRankMasterData>( MGodRankMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MGradePowerMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MGradePowerMaster.Instance.Filename );
				CLogMan.Log( "MGradePowerMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MGradePowerMasterData>( MGradePowerMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MGrowthMaterialMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MGrowthMaterialMaster.Instance.Filename );
				CLogMan.Log( "MGrowthMaterialMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MGrowthMaterialMasterData>( MGrowthMaterialMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MGrowthPotentialMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MGrowthPotentialMaster.Instance.Filename );
				CLogMan.Log( "MGrowthPotentialMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MGrowthPotentialMasterData>( MGrowthPotentialMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MItemBoxTableMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MItemBoxTableMaster.Instance.Filename );
				CLogMan.Log( "MItemBoxTableMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MItemBoxTableMasterData>( MItemBoxTableMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MItemMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MItemMaster.Instance.Filename );
				CLogMan.Log( "MItemMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MItemMasterData>( MItemMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MLoginBonusMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MLoginBonusMaster.Instance.Filename );
				CLogMan.Log( "MLoginBonusMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MLoginBonusMasterData>( MLoginBonusMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MMapMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MMapMaster.Instance.Filename );
				CLogMan.Log( "MMapMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MMapMasterData>( MMapMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MMissionMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MMissionMaster.Instance.Filename );
				CLogMan.Log( "MMissionMaster = " + filePath );
				// MMissionMaster is the table whose IDs CAchievementData enumerates in its
				// constructor, so this block has to run before an achievement object is created.
				if( !ReadMasterData<Ord.Common.MMissionMasterData>( MMissionMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MNarrationMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MNarrationMaster.Instance.Filename );
				CLogMan.Log( "MNarrationMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MNarrationMasterData>( MNarrationMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MNoteMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MNoteMaster.Instance.Filename );
				CLogMan.Log( "MNoteMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MNoteMasterData>( MNoteMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MPlayerTitleMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MPlayerTitleMaster.Instance.Filename );
				CLogMan.Log( "MPlayerTitleMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MPlayerTitleMasterData>( MPlayerTitleMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MPotentialMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MPotentialMaster.Instance.Filename );
				CLogMan.Log( "MPotentialMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MPotentialMasterData>( MPotentialMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MPrizeTableMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MPrizeTableMaster.Instance.Filename );
				CLogMan.Log( "MPrizeTableMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MPrizeTableMasterData>( MPrizeTableMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MQuestChapterMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MQuestChapterMaster.Instance.Filename );
				CLogMan.Log( "MQuestChapterMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MQuestChapterMasterData>( MQuestChapterMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MQuestMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MQuestMaster.Instance.Filename );
				CLogMan.Log( "MQuestMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MQuestMasterData>( MQuestMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MQuestRewardMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MQuestRewardMaster.Instance.Filename );
				CLogMan.Log( "MQuestRewardMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MQuestRewardMasterData>( MQuestRewardMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MReferStatusMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MReferStatusMaster.Instance.Filename );
				CLogMan.Log( "MReferStatusMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MReferStatusMasterData>( MReferStatusMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MRewardTableMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MRewardTableMaster.Instance.Filename );
				CLogMan.Log( "MRewardTableMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MRewardTableMasterData>( MRewardTableMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MSkillMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MSkillMaster.Instance.Filename );
				CLogMan.Log( "MSkillMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MSkillMasterData>( MSkillMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MSoulTankBottomMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MSoulTankBottomMaster.Instance.Filename );
				CLogMan.Log( "MSoulTankBottomMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MSoulTankBottomMasterData>( MSoulTankBottomMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MSoulTankTopMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MSoulTankTopMaster.Instance.Filename );
				CLogMan.Log( "MSoulTankTopMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MSoulTankTopMasterData>( MSoulTankTopMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MSpecialArtMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MSpecialArtMaster.Instance.Filename );
				CLogMan.Log( "MSpecialArtMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MSpecialArtMasterData>( MSpecialArtMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MStampMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MStampMaster.Instance.Filename );
				CLogMan.Log( "MStampMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MStampMasterData>( MStampMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MTokenShopMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MTokenShopMaster.Instance.Filename );
				CLogMan.Log( "MTokenShopMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MTokenShopMasterData>( MTokenShopMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MTreasureEventRewardMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MTreasureEventRewardMaster.Instance.Filename );
				CLogMan.Log( "MTreasureEventRewardMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MTreasureEventRewardMasterData>( MTreasureEventRewardMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MUnitListMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MUnitListMaster.Instance.Filename );
				CLogMan.Log( "MUnitListMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MUnitListMasterData>( MUnitListMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MUnitMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MUnitMaster.Instance.Filename );
				CLogMan.Log( "MUnitMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MUnitMasterData>( MUnitMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}
			//MUnitVoiceMaster
			{
				// パスを結合
				string filePath = PathCombine( dataDirectory, Ord.Common.MUnitVoiceMaster.Instance.Filename );
				CLogMan.Log( "MUnitVoiceMaster = " + filePath );
				if( !ReadMasterData<Ord.Common.MUnitVoiceMasterData>( MUnitVoiceMaster.Instance, filePath ) ) {
                    Debug.LogError( "Read Error. CharLevelMasterData" );
				}
			}

            // Runs only after every table block has been tried, whatever the results were, so it
            // acts on the complete set of masters from this pass.
            MasterDataUtility.Reset();

			// This is logged even when some tables failed; the LogError lines above are the only
			// record of which ones did.
			Debug.Log( "ReadMasterData Finished" );
		}

		/// <summary>
		/// Returns true when the table was handed to the bundle reader or was read from a Resources
		/// TextAsset, and false when no source for it could be found. The where clause lets
		/// OrdMaster&lt;T&gt; create T rows with new().
		/// </summary>
		private static bool ReadMasterData<T>( OrdMaster<T> master, string filePath ) where T : IOrdMasterData, new() {
			// 拡張子除去
			string fileName = System.IO.Path.ChangeExtension(filePath, null);
			TextAsset file = null;
			// A non-null and non-empty bundle dictionary selects the bundle source. A null or
			// empty one falls back to Resources, so the two sources are never both tried for one
			// table.
			if (CStartUp_AssetBundle.s_dicMasterData != null && CStartUp_AssetBundle.s_dicMasterData.Count != 0) {
				// The bundle keys carry no directory, so everything up to and including the last
				// "/" is cut off. In "MasterData/Foo" the slash is at index 10, Remove(0, 11)
				// leaves "Foo". With no slash, LastIndexOf gives -1 and Remove(0, 0) keeps the
				// whole name.
				int slashIdx = fileName.LastIndexOf("/");
				string newfileName = fileName.Remove(0, slashIdx + 1);
				// When bundle data is present but lacks this key, the method returns false at once
				// and does not try Resources.
				if (CStartUp_AssetBundle.s_dicMasterData.ContainsKey(newfileName)) {
					//MasterDataを読み込む
					CStartUp_AssetBundle.Instance.MasterDataRead(master, newfileName);
					return true;
				} else {
					return false;
				}
			} else {
				// Resources.Load takes a path relative to a Resources folder, with no extension,
				// and gives null when nothing is found there.
				file = (TextAsset)Resources.Load( fileName, typeof( TextAsset ) );
				if( file == null ) {
					return false;
				}
				// The result now depends on whether the master could parse the text, not just on
				// whether the file was found.
				return master.ReadMasterDataFromText( file.text );
			}
		}

		/// <summary>
		/// Loads the language text into TextManager from a file named Filename + "_" + lang. For
		/// example, with lang "en" the bundle key is "&lt;Filename&gt;_en" and the Resources path
		/// is "MasterData/&lt;Filename&gt;_en". The method is public, so it can also be called
		/// alone to reload just the text.
		/// </summary>
		public static void ReadTextData( string lang ) {
			string dataDirectory = masterDataDirectory;

			// パスを結合
			string filePath = PathCombine( dataDirectory, Ord.Common.TextManager.Instance.Filename + "_" + lang );
			TextAsset file = null;
			if (CStartUp_AssetBundle.s_dicMasterData != null && CStartUp_AssetBundle.s_dicMasterData.Count != 0) {
				// The bundle key is the bare file name with no directory, while the Resources
				// branch below uses the full path.
				string newfileName = Ord.Common.TextManager.Instance.Filename + "_" + lang;
				// A missing key leaves file null, and the check below reports that as the error.
				if (CStartUp_AssetBundle.s_dicMasterData.ContainsKey(newfileName)) {
					//MasterDataを読み込む
					file = CStartUp_AssetBundle.s_dicMasterData[newfileName];
				};
			} else {
				// This branch runs only when the bundle dictionary is null or empty.
				file = (TextAsset)Resources.Load( filePath, typeof( TextAsset ) );
			}
			// The || short-circuits, so LoadFromText is called only when a file was actually
			// found. Both a missing file and a failed parse produce the same message.
			if( file == null || !TextManager.Instance.LoadFromText( file.text ) ) {
				Debug.LogError( "Read Error." );
			}
		}

		/// <summary>
		/// Always joins with "/" rather than the platform separator, because the slash search in
		/// ReadMasterData&lt;T&gt; and the Resources paths both expect "/".
		/// </summary>
		private static string PathCombine(string path1, string path2) {
            return path1 + "/" + path2;
        }
	}
}
