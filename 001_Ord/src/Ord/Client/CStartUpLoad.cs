/*
 * Keeps a single persistent startup object that registers the sound cue sheets once, records the
 * scene's root objects, and places downloaded prefab groups under fixed scene roots. Awake
 * publishes the instance, finds those roots by name and calls SetSound; OnEnable then records the
 * parentless objects so BackDownload can destroy them and reactivate the download screen. For the
 * quest, unit book and title groups, a Set method asks CAssetBundleManager for each named asset
 * and the matching Get callback instantiates it, strips the "(Clone)" suffix, parents it, releases
 * the bundle and bumps a counter. A group counts as complete when its counter equals its name
 * array's length, and Delete methods destroy the placed children by name and reset the flag and
 * counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ord.Client.Menu;
using Ord.Common.Enum;

namespace Ord.Client
{
	/// <summary>
	/// 起動用のダウンロードクラス
	/// </summary>
	public class CStartUpLoad : MonoBehaviour
	{
		/// <summary>ダウンロード画面</summary>
		public GameObject m_oDownloadUI;
		/// <summary>ダウンローダーオブジェクト</summary>
		public GameObject	m_oDownload;

		/// <summary>完了待ちプレハブ名前リスト</summary>
		//プレハブ名リスト
		public string[] HomeTownPrefabName;
		/// <summary>
		/// Each entry is used both as the bundle name and the asset name, and once the clone suffix
		/// is stripped it is also the child name DeleteQuestPrefabs looks for under WorldMapRoot.
		/// </summary>
		public string[] QuestPrefabName;
		public string[] UnitBookPrefabName;
		public string[] TitlePrefabName;
		/// <summary>ダウンロード中か</summary>
		bool m_bDownloading; 

		/// <summary>ホームタウンプレハブダウンロード完了</summary>
		public bool m_bDownloadCompHomeTown;
		/// <summary>ダウンロードしたホームタウンプレハブ数</summary>
		public int m_iDownloadHometownCnt;
		/// <summary>ホームタウンプレハブの親</summary>
		public Transform HomeTownRoot;
		/// <summary>ホームタウンプレハブの親</summary>
		public Transform HomeTownPrefabParent;

		/// <summary>ワールドマッププレハブのダウンロードが完了</summary>
		public bool m_bDownloadCompQuest;
		/// <summary>ダウンロードしたワールドマッププレハブ数</summary>
		public int m_iDownloadQuestCnt;
		/// <summary>ワールドマッププレハブの親</summary>
		public Transform WorldMapRoot;
		/// <summary>
		/// Assigned to every CBillboard inside a quest prefab whose name contains "3DUI".
		/// </summary>
		public Camera WorldMapCamera;

		/// <summary>ユニットブックプレハブのダウンロードが成功したか</summary>
		public bool m_bDownloadCompUnitBook;
		/// <summary>ダウンロードしたユニットブックプレハブの数</summary>
		public int m_iDownloadUnitBookCnt;

		/// <summary>称号プレハブダウンロードが成功したか</summary>
		public bool m_bDownLoadCompTitle;
		/// <summary>ダウンロードしたタイトルプレハブの数</summary>
		public int m_iDownloadTitleCnt;
		/// <summary>タイトルルート</summary>
		public Transform TitleRoot;

		/// <summary>サウンドのセットが完了してるか</summary>
		public bool m_bSoundSet;

		/// <summary>
		/// Appended to CStartUp_AssetBundle.sSoundDownloadPath and registered with
		/// CriAtomEx.RegisterAcf before any cue sheet is added.
		/// </summary>
		public string m_sACFFileName;
		/// <summary>初期に存在しているオブジェクト</summary>
		/// <remarks>
		/// 起動時に開始するダウンロード処理の途中で画面を戻す場合に使用
		/// 通信とはあまり関係ないがここに記述
		/// </remarks>
		public List<GameObject> m_listRootObject;

		// インスタンス
		private static CStartUpLoad s_instance;
		/// <summary>
		/// インスタンスの取得
		/// </summary>
		public static CStartUpLoad Instance
		{
			get { return s_instance; }
		}
		/// <summary>
		/// 最初の呼ばれる処理
		/// </summary>
		private void Awake()
		{
			m_bSoundSet = false;
			// Assigned on every Awake, so a later CStartUpLoad replaces the earlier one as
			// Instance.
			s_instance = this;
			m_bDownloadCompHomeTown = false;
			m_bDownloadCompQuest = false;
			// GameObject.Find returns only active objects; if any of these roots is missing or
			// inactive, .transform throws and the rest of Awake does not run.
			HomeTownRoot = GameObject.Find("Hometown Root").transform;
			HomeTownPrefabParent = GameObject.Find("HometownFacility").transform;
			WorldMapRoot = GameObject.Find("WorldMap Root").transform;
			WorldMapCamera = GameObject.Find("WorldMapCamera").GetComponent<Camera>();
			TitleRoot = GameObject.Find("Title Root").transform;
			// Keeps this object across scene loads; it is destroyed explicitly at the end of
			// BackDownload.
			DontDestroyOnLoad(this);
			SetSound();
			CCLConnect.Instance.PacketLogInit();
			m_oDownloadUI = GameObject.Find("UI Root_Start");
			m_oDownload = GameObject.Find("StartUp_Root");
			// Created here because OnEnable, which fills it, runs right after Awake on the same
			// object.
			m_listRootObject = new List<GameObject>();
			
		}
		/// <summary>
		/// 開始時の処理
		/// 今回は省略
		/// </summary>
		private void Start()
		{

		}
		/// <summary>エラー等でダウンロード画面にもどる</summary>
		public void BackDownload()
		{
			Debug.Log("BackDownload");
			//一度非表示にして再表示するとロックサーバーの制限が解除されるのでこれで戻る。
			//ロック解除時、ゲーム開始時に作成されるオブジェクトがまたインスタンシエートされるので
			//もともとあったものを削除して作成された物だけ消して処理を進める。
			m_oDownload.SetActive(false);
			// These three must survive the cleanup below, so they are taken out of the list first;
			// m_oDownload was deactivated just above and is reactivated after the loop.
			m_listRootObject.Remove(m_oDownload);
			m_listRootObject.Remove(m_oDownloadUI);
			m_listRootObject.Remove(gameObject);

			// The list is copied into an array and destroyed from the last entry back; Unity
			// defers Destroy to the end of the frame, so the objects are still present until then.
			GameObject[] oList = new GameObject[m_listRootObject.Count];
			int iCount = 0;
			foreach(GameObject oObj in m_listRootObject)
			{
				oList[iCount] = oObj;
				iCount++;
			}

			for(int i = iCount - 1; i >= 0; i--)
			{
				Destroy(oList[i]);
			}
			 


			m_oDownload.SetActive(true);

			m_oDownloadUI.SetActive(true);
			CStartUp.s_bUpdate = true;
			// アセットバンドルの削除
			CAssetBundleManager.Instance.Delete();

			// Instance keeps referring to this destroyed object until another CStartUpLoad runs
			// Awake.
			Destroy(gameObject);
		}
		/// <summary>
		/// 定期更新
		/// </summary>
		private void Update()
		{

		}
		/// <summary>ダウンロード画面を隠し、初期に存在しているルートオブジェクトを記録する</summary>
		private void OnEnable()
		{
			if (m_oDownloadUI != null)
			{
				m_oDownloadUI.SetActive(false);
			}

			// Each enable appends to the list without clearing it; objects created after this
			// point are not recorded and so are not destroyed by BackDownload.
			GameObject[] aoObj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			foreach (GameObject i in aoObj)
			{
				if (i.transform.parent == null)
				{
					if (i.name.Contains("UnityFacebookSDKPlugin") == false)	// GameObject FacebookSDK.prefabを引数にとるよりこっちの方がメモリは安全
					{
						m_listRootObject.Add(i);
					}
				}
			}
		}
		/// <summary>サウンドセット</summary>
		public void SetSound()
		{
			//サウンドセット
			string sPath = CStartUp_AssetBundle.sSoundDownloadPath;

			// The flag is set before the Instance check, so only the first call does any work.
			if (m_bSoundSet)
			{
				return;
			}

			m_bSoundSet = true;

			if (CStartUp_AssetBundle.Instance != null)
			{
				CriAtomEx.RegisterAcf(null, sPath + m_sACFFileName);
				foreach (var i in CStartUp_AssetBundle.Instance.dicUseSound.Keys)
				{
					// The .acf file is registered above, and voice cue sheets are added only when
					// the saved language is Japanese; with any other language, a key containing
					// "Cue_voice" is skipped.
					if (i.Contains(".acf") || (i.Contains("Cue_voice") && CLocalSaveData.m_SaveData.Other.UseLanguage != eLANGUAGE.JAPANESE))
					{
						continue;
					}

					// The dictionary value is passed as the cue sheet name and the key, prefixed
					// by the download path, as the file path.
					CriAtom.AddCueSheet(
						CStartUp_AssetBundle.Instance.dicUseSound[i],
						sPath + i,
						null,
						null);
				}
			}
		}
		#region ホームタウンプレハブ
		/// <summary>ホームタウンプレハブをセットする</summary>
		public void SetHomeTownPrefabs()
		{
			if (!m_bDownloadCompHomeTown && !m_bDownloading)
			{
				StartCoroutine(coSetHomeTownPrefabs());
			}
		}
		/// <summary>ホームタウンプレハブをセットするコルーチン</summary>
		IEnumerator coSetHomeTownPrefabs()
		{
			yield return new WaitForEndOfFrame();

			// ダウンロード中フラグを下ろす
			m_bDownloading = false;

			m_bDownloadCompHomeTown = true;
		}

		/// <summary>ホームタウンプレハブをゲットする前のチェック</summary>
		public void GetHomePrefabs(UnityEngine.Object obj)
		{
			CLogMan.Log(obj != null ? obj.name : "null");

			if (obj == null)
			{
				m_bDownloadCompQuest = false;
				m_iDownloadQuestCnt = 0;
				//エラー表示
				CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CLIENT, eERROR_ISSUE_B.GAME_DATA_LOST_ERROR, eERROR_PROCESS_B.RETURN_HOME_TOWN);
				DeleteQuestPrefabs();

				m_bDownloading = false;
				return;
			}

			GameObject oInstance = (GameObject)Instantiate(obj);

			// Instantiate appends "(Clone)"; removing it makes the instance name equal the
			// requested prefab name, which the Delete methods rely on when calling FindChild.
			oInstance.name = oInstance.name.Replace("(Clone)", string.Empty);

			if (oInstance.name.Contains("3DUI"))
			{
				oInstance.transform.parent = HomeTownRoot;
			}
			else
			{
				oInstance.transform.parent = HomeTownPrefabParent;
			}

			CAssetBundleManager.Instance.Unload(obj.name, false);

			m_iDownloadHometownCnt++;

			// With three hometown names, for example, the third successful callback lowers the
			// frame rate to 30, marks the group complete and frees unused assets.
			if (m_iDownloadHometownCnt == HomeTownPrefabName.Length)
			{
				Application.targetFrameRate = 30;
				m_bDownloading = false;
				m_bDownloadCompHomeTown = true;

				UnloadUnusedAssets();
			}

			Debug.Log("GetHomeTownPrefabsEnd = " + obj.name);
		}
		/// <summary>
		/// ホームタウン全体は背景なのでそのままにしておき、使われていないアセットだけ解放する。
		/// </summary>
		public void DeleteHometownPrefabs()
		{
			UnloadUnusedAssets();
		}
		#endregion

		#region クエストプレハブ

		/// <summary>クエストプレハブをセットする</summary>

		public void SetQuestPrefabs()
		{
			// Guarded only by the completion flag, so calling again before every prefab has
			// arrived requests all names again.
			if (!m_bDownloadCompQuest)
			{
				for (int i = 0; i < QuestPrefabName.Length; i++)
				{
					// A non-null return is placed immediately through GetWorldMapPrefabs, and the
					// same method is passed as the callback for results delivered later.
					Object obj = CAssetBundleManager.Instance.DownloadAndGetAsset(QuestPrefabName[i], QuestPrefabName[i], GetWorldMapPrefabs, 100f, true);

					if (obj != null)
					{
						GetWorldMapPrefabs(obj);
					}
				}
			}
		}

		/// <summary>クエストプレハブをゲットする前のチェック</summary>
		public void GetWorldMapPrefabs(UnityEngine.Object obj)
		{
			// A null asset is treated as lost game data: the group's flag and counter are reset
			// and an error is shown with the DELETE_WINDOW process.
			if (obj == null)
			{
				m_bDownloadCompQuest = false;
				m_iDownloadQuestCnt = 0;
				//エラー表示
				CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CLIENT, eERROR_ISSUE_B.GAME_DATA_LOST_ERROR, eERROR_PROCESS_B.DELETE_WINDOW);
				DeleteQuestPrefabs();
				return;
			}

			GameObject oInstance = (GameObject)Instantiate(obj);
			oInstance.name = oInstance.name.Replace("(Clone)", string.Empty);
			CAssetBundleManager.Instance.Unload(obj.name, false);
			// Billboards in 3DUI prefabs are pointed at the world map camera found in Awake, since
			// the prefab cannot reference that scene camera itself.
			if (oInstance.name.Contains("3DUI"))
			{
				CBillboard[] billboards = oInstance.GetComponentsInChildren<CBillboard>();
				for (int i = 0; i < billboards.Length; ++i)
				{
					billboards[i].m_TargetCamera = WorldMapCamera;
				}
			}
			oInstance.transform.parent = WorldMapRoot;
			m_iDownloadQuestCnt++;

			// With three quest names, for example, the flag is set only on the third successful
			// callback; a failure in between resets the count to zero.
			if (m_iDownloadQuestCnt == QuestPrefabName.Length)
			{
				m_bDownloadCompQuest = true;
			}
		}
		/// <summary>クエストプレハブを削除</summary>
		public void DeleteQuestPrefabs()
		{
			// Acts only after a complete load; a partly loaded group is left in place.
			if (m_bDownloadCompQuest)
			{
				m_bDownloadCompQuest = false;
				m_iDownloadQuestCnt = 0;
				for (int i = 0; i < QuestPrefabName.Length; i++)
				{
					// A name with no matching child is skipped, and its bundle is not unloaded.
					Transform t1 = WorldMapRoot.FindChild(QuestPrefabName[i]);

					if (t1 != null)
					{
						Destroy(t1.gameObject);
						CAssetBundleManager.Instance.Unload(QuestPrefabName[i], true);
					}
				}
				UnloadUnusedAssets();
			}
		}

		#endregion

		#region ユニットブックプレハブ

		/// <summary>ユニットブックプレハブをセットする</summary>
		public void SetUnitBookPrefabs()
		{
			// The fade-out covers the screen while the prefabs arrive; the fade-in runs only when
			// the count reaches UnitBookPrefabName.Length or a download fails, so if any prefab
			// never arrives the screen stays dark.
			if (!m_bDownloadCompUnitBook)
			{
				//フェードアウトする。
				CFadeManager.FadeOut(0f, null, null);

				for (int i = 0; i < UnitBookPrefabName.Length; i++)
				{
					Object obj = CAssetBundleManager.Instance.DownloadAndGetAsset(UnitBookPrefabName[i], UnitBookPrefabName[i], GetUnitBookPrefabs, 100f, true);

					if (obj != null)
					{
						GetUnitBookPrefabs(obj);
					}
				}
			}
		}

		/// <summary>ユニットブックプレハブをゲットする前のチェック</summary>
		public void GetUnitBookPrefabs(UnityEngine.Object obj)
		{

			// A failed download fades the screen back in and places nothing.
			if (obj == null)
			{
				CFadeManager.FadeIn(0.2f, null, null);
				return;
			}
			GameObject oInstance = (GameObject)Instantiate(obj);
			oInstance.name = oInstance.name.Replace("(Clone)", string.Empty);
			// Unit book prefabs share WorldMapRoot with quest prefabs, so their names must differ
			// for FindChild to pick the right child.
			oInstance.transform.parent = WorldMapRoot;
			CAssetBundleManager.Instance.Unload(obj.name, false);
			m_iDownloadUnitBookCnt++;

			if (m_iDownloadUnitBookCnt == UnitBookPrefabName.Length)
			{
				CFadeManager.FadeIn(0.2f, null, null);
				m_bDownloadCompUnitBook = true;
			}
		}
		/// <summary>ユニットブックプレハブを削除</summary>
		public void DeleteUnitBookPrefabs()
		{
			if (m_bDownloadCompUnitBook)
			{
				m_bDownloadCompUnitBook = false;
				m_iDownloadUnitBookCnt = 0;
				for (int i = 0; i < UnitBookPrefabName.Length; i++)
				{
					Destroy(WorldMapRoot.FindChild(UnitBookPrefabName[i]).gameObject);
					CAssetBundleManager.Instance.Unload(UnitBookPrefabName[i], true);
				}
				UnloadUnusedAssets();
			}
		}

		#endregion

		#region 称号プレハブ

		/// <summary>称号プレハブをセットする</summary>
		public void SetTitlePrefabs()
		{
			if (!m_bDownLoadCompTitle)
			{
			
				for (int i = 0; i < TitlePrefabName.Length; i++)
				{
					Object obj = CAssetBundleManager.Instance.DownloadAndGetAsset(TitlePrefabName[i], TitlePrefabName[i], GetTitlePrefabs, 100f, true);

					if (obj != null)
					{
						GetTitlePrefabs(obj);
					}
				}
				
			}
		}

		/// <summary>称号プレハブをゲットする前のチェック</summary>
		public void GetTitlePrefabs(UnityEngine.Object obj)
		{
			// Unlike the quest and unit book callbacks, a null title asset shows no error and
			// changes no state; the group just stays incomplete.
			if (obj == null)
			{
				return;
			}

			GameObject oInstance = (GameObject)Instantiate(obj);
			oInstance.name = oInstance.name.Replace("(Clone)", string.Empty);
			oInstance.transform.parent = TitleRoot;
			CAssetBundleManager.Instance.Unload(obj.name, false);
			m_iDownloadTitleCnt++;

			if (m_iDownloadTitleCnt == TitlePrefabName.Length)
			{
				m_bDownLoadCompTitle = true;
			}
		}
		/// <summary>称号プレハブを削除</summary>
		public void DeleteTitlePrefabs()
		{
			// Runs without checking the completion flag, so it also clears a partly loaded set,
			// and every bundle name is unloaded whether or not its prefab was placed.
			m_bDownLoadCompTitle = false;
			m_iDownloadTitleCnt = 0;
			for (int i = 0; i < TitlePrefabName.Length; i++)
			{
				// A prefab whose download failed was never placed, so it is skipped.
				Transform t1 = TitleRoot.FindChild(TitlePrefabName[i]);
				if (t1 != null)
				{
					Destroy(t1.gameObject);
				}
				CAssetBundleManager.Instance.Unload(TitlePrefabName[i], true);
			}
		}

		#endregion
		/// <summary>
		/// 使われていないプレハブを削除する
		/// </summary>
		public void UnloadUnusedAssets()
		{
			Debug.Log("UnloadUnusedAssets");
			// Resources.UnloadUnusedAssets starts an asynchronous operation that is not awaited
			// here, so GC.Collect runs before the unload has finished.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
}
