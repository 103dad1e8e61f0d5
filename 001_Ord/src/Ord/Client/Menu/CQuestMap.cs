/*
 * Draws the quest map for one chapter: it sets up one story icon per quest and joins neighbouring
 * quests with lines. A chapter is chosen by ID with StorySetting(int, bool) or by a clicked
 * object's name with StorySetting(GameObject). That call fills m_HitChapterInfo, rebuilds the
 * icons and lines, and counts cleared quests into m_iClearNum. LineSet, coLineAct, GetQuestID,
 * SetClearQuest and the other lookups then all work on that chapter. Start must run first, because
 * it creates the lists and finds the line template that every later call uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ord.Common;

namespace Ord.Client.Menu
{
	using Enum = Ord.Common.Enum;
	/// <summary>
	/// クエスト時間軸マップ
	/// </summary>
	public class CQuestMap : MonoBehaviour
	{
		/// <summary>
		/// Inspector-set data for one chapter; oStory and the QuestInfo entries gain scene
		/// references only once StorySetting has built that chapter.
		/// </summary>
		[System.Serializable]
		public class cChapterInfo
		{
			public bool     Hide;               // 表示させない
			public bool		AllOpen;			// コンプリートしなくても解放
			/// <summary>
			/// Zero means no limit; a positive value below QuestInfo.Length cuts the displayed
			/// quests to that many.
			/// </summary>
			public int      LimitQuest;         // 表示するクエスト上限

			public string   ChapterName;        // 名
			public Enum.eAGE  eAge;       // 時代
			public bool     bMainChapter;       // 本編か
			public float    CamDistance;        // 距離
			public int      ID;                 // ID
			public Vector3  Pos;                // 座標
			public string   IconName;           // チャプター用Atlas Icon名

			public GameObject       oChapter;   // チャプターベース
			public GameObject       oStory;     // ストーリーベース
			public cQuestInfo[]     QuestInfo;  // 対象ストーリー全て

			// 次のクエストの番号を簡単に返す
			public int GetNextQuestNo(int nowQuest)
			{
				// Returns the ID that follows nowQuest in QuestInfo order, or -1 when nowQuest is
				// the last entry or is not present; e.g. IDs {10, 11, 12} give 11 for 10 and -1
				// for 12.
				for (int i = 0; i < QuestInfo.Length; i++)
				{
					if (QuestInfo[i].ID == nowQuest)
					{
						if(i != QuestInfo.Length -1)
						{
							return QuestInfo[i + 1].ID;
						}
						else
						{
							return -1;
						}
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// Per-quest map data: Pos is the icon's local position under the chapter's story base, and
		/// the GameObject and sprite fields are filled in by StorySetting from the story icon's
		/// children.
		/// </summary>
		[System.Serializable]
		public class cQuestInfo
		{
			public int ID;                      // ID
			public Vector3 Pos;                 // 座標

			public GameObject oStory;
			public GameObject oNew;             // 新着NEWを入れる
			public UISprite spBaseIcon;		// 背景のアイコン差し替えに使用
			public GameObject oClearIcon_S;
			public GameObject oClearIcon_A;
			public GameObject oClearIcon_B;
			public GameObject oClearIcon_C;
			public GameObject oClearIcon_D;
		}

		/// <summary>
		/// Stays false after the loop if no chapter has a matching ID.
		/// </summary>
		public cChapterInfo[] m_ChapterInfo;                                                        // チャプター数

		// チャプター
		public GameObject m_oChapterTemp;                                           // Tempデータベース

		// ストーリー
		public GameObject m_oStoryUI;                                                      // Tempデータベース

		// 表に持つ
		private List<GameObject> m_listoChapter;                                            // 実際に作成したチャプターのリスト
		/// <summary>
		/// Holds only the cloned story icons; slot 0 reuses an existing object and is never added,
		/// so the delete loops leave it in place.
		/// </summary>
		private List<GameObject> m_listoStory;                                            // 実際に作成したクエストのリスト

		// ライン設定
		private GameObject m_oWorldMapLine;                                                 // 親オブジェクト
		private GameObject m_oLineTemp;                                                     // ラインのTemp

		/// <summary>
		/// Chapter picked by the last StorySetting; most public members read it, so they need a
		/// prior successful StorySetting.
		/// </summary>
		public cChapterInfo m_HitChapterInfo;                                                       // クエストハイライト
		/// <summary>
		/// Number of displayed quests counted as cleared (every quest when AllOpen is set); LineSet
		/// uses it as how many lines to draw out from the first quest.
		/// </summary>
		public int m_iClearNum;
		/// <summary>
		/// Line i joins quest i to quest i+1, so the array has one fewer entry than the displayed
		/// quests.
		/// </summary>
		private UnityEngine.LineRenderer[] m_aryLineRenderer;                      // ラインのポインタ1

		private void Start()
		{
			// シーンをまたぐマージ機能が有効なときはシーンをまたがせます
			if(CSceneMerger.Instance != null)
			{
				// The component survives scene loads only while a CSceneMerger instance exists.
				DontDestroyOnLoad(this);
			}

			// ストーリーリストの作成
			m_listoChapter = new List<GameObject>();
			m_listoStory = new List<GameObject>();
			// The chapter base stays hidden until DispStory turns it on.
			m_oChapterTemp.SetActive(false);

			// ラインベースを取得
			m_oWorldMapLine = transform.FindChild("WorldMapLine").gameObject;

			// ラインTemp
			m_oLineTemp = m_oWorldMapLine.transform.FindChild("LineTemp").gameObject;
			// Both line ends are zeroed and the template hidden, so no line shows until
			// StorySetting places it.
			m_oLineTemp.GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
			m_oLineTemp.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
			m_oLineTemp.SetActive(false);

			// ラインは縮小しない
			// 親がScaleしているのでスケールをかける
			m_oWorldMapLine.transform.localScale = m_oChapterTemp.transform.FindChild("Story").localScale;

			// ポインタ
			m_oChapterTemp.transform.FindChild("UI_QuestPoint_Chapter").gameObject.SetActive(false);
		}

		public void CleanUp()
		{
			for (int i = 0; i < m_listoStory.Count; ++i )
			{
				Destroy( m_listoStory[i] );
			}
			m_listoStory.Clear();

			for( int i=0; i< m_listoChapter.Count; ++i )
			{
				Destroy( m_listoChapter[i] );
			}
			m_listoChapter.Clear();

			if(m_aryLineRenderer!= null)
			{
				for(int i = 1; i < m_aryLineRenderer.Length; ++i)
				{
					Destroy(m_aryLineRenderer[i].gameObject);
					m_aryLineRenderer[i] = null;
				}
				m_aryLineRenderer = null;
			}
		}

		// チャプター一覧
		public void ChapterSetting()
		{

		}

		/// <summary>
		/// Finds the chapter by ID, lays out at most LimitQuest icons under the template's Story
		/// node and sets each icon's visibility, NEW marker and rank. It then rebuilds the
		/// connecting lines. With bCommodity true, a quest shows when it is first or when the quest
		/// before it is both open and cleared; otherwise it shows only when it is open itself.
		/// </summary>
		public void StorySetting( int ChapterNo, bool bCommodity )
		{
			// 指定したチャプターの設定を取り出し
			for (int count = 0; count < m_ChapterInfo.Length; ++count)
			{
				if (m_ChapterInfo[count].ID == ChapterNo)
				{
					m_HitChapterInfo = m_ChapterInfo[count];
					break;
				}
			}

			// If no ID matched, the chapter from the previous call is used again.
			m_oChapterTemp.transform.position = m_HitChapterInfo.Pos;

			cQuestInfo[] StoryInfo = m_HitChapterInfo.QuestInfo;
			int StoryNum = StoryInfo.Length;

			// Example: 8 quests with LimitQuest 5 gives StoryNum 5; LimitQuest 0 or 10 keeps all
			// 8.
			if (m_HitChapterInfo.LimitQuest != 0)
				if (m_HitChapterInfo.LimitQuest < StoryInfo.Length)
					StoryNum = m_HitChapterInfo.LimitQuest;

			Transform tStoryBase = m_oChapterTemp.transform.FindChild("Story").transform;

			// 前のデータは削除
			for (int i = 0; i < m_listoStory.Count; ++i)
			{
				Destroy(m_listoStory[i]);
			}
			m_listoStory.Clear();

			// クリアデータリセット
			m_iClearNum = 0;

			// ストーリー分設置
			for (int i = 0; i < StoryNum; ++i)
			{
				// Index 0 lays out m_oStoryUI itself; later indices are clones parented under
				// Story and tracked for deletion on the next call.
				GameObject oStory;
				Transform tStory;

				// 最初は既に作られているものを使用する
				if(i == 0)
				{
					oStory = m_oStoryUI;
					tStory = m_oStoryUI.transform;
				}
				else
				{
					oStory = Instantiate(m_oStoryUI) as GameObject;
					tStory = oStory.transform;
					tStory.SetParent(tStoryBase);
					m_listoStory.Add(oStory);
				}
				
				// NGUIで使用するため
				tStory.name = i.ToString();

				// スケール
				tStory.localScale = Vector3.one;

				// 座標
				tStory.localPosition = StoryInfo[i].Pos;

				// 自ラのオブジェクトを保持
				StoryInfo[i].oStory = oStory;

				// クリアしたらひっくり返すアイコン参照
				StoryInfo[i].oClearIcon_S = oStory.transform.FindChild("Clear_Icon_S").gameObject;
				StoryInfo[i].oClearIcon_A = oStory.transform.FindChild("Clear_Icon_A").gameObject;
				StoryInfo[i].oClearIcon_B = oStory.transform.FindChild("Clear_Icon_B").gameObject;
				StoryInfo[i].oClearIcon_C = oStory.transform.FindChild("Clear_Icon_C").gameObject;
				StoryInfo[i].oClearIcon_D = oStory.transform.FindChild("Clear_Icon_D").gameObject;
				StoryInfo[i].spBaseIcon = oStory.transform.FindChild("Story_Icon").GetComponent<UISprite>();

				// 「ここまでにNEW」の参照
				StoryInfo[i].oNew = oStory.transform.FindChild("New").gameObject;

				StoryInfo[i].oStory.transform.FindChild("Story_Label").GetComponent<UILabel>().text =
					TextManager.Instance.GetText(eTEXT.QUEST_TITLE, StoryInfo[i].ID);

				// クリアアイコン消しとく
				StoryInfo[i].oClearIcon_S.SetActive(false);
				StoryInfo[i].oClearIcon_A.SetActive(false);
				StoryInfo[i].oClearIcon_B.SetActive(false);
				StoryInfo[i].oClearIcon_C.SetActive(false);
				StoryInfo[i].oClearIcon_D.SetActive(false);

				// フルスロットルすべて開放する場合はすべて開放状態にする
				if (m_HitChapterInfo.AllOpen == true)
				{
					StoryInfo[i].oStory.SetActive(true);
					m_iClearNum++;
					StoryInfo[i].oNew.SetActive(false);
				}
				else
				{
					// クリアしたちぇっく
					if (bCommodity == true)
					{
						// 最初か1つ前のクエストをクリアしてるなら見えるようにする
						if (i == 0 || (CQuest.s_cQuestData.GetOpenQuest().Contains(StoryInfo[i - 1].ID)
							&& CQuest.s_cQuestData.IsClear( StoryInfo[i - 1].ID)))
						{
							StoryInfo[i].oStory.SetActive(true);
						}
						else
						{
							// 見えないようにする
							StoryInfo[i].oStory.SetActive(false);
						}
					}
					else
					{
						if (CQuest.s_cQuestData.GetOpenQuest().Contains(StoryInfo[i].ID))
						{
							StoryInfo[i].oStory.SetActive(true);
						}
						else
						{
							// 見えないようにする
							StoryInfo[i].oStory.SetActive(false);
						}
					}

					// A cleared quest takes the cleared background sprite, counts toward
					// m_iClearNum and loses its NEW marker; an uncleared one shows NEW.
					if (CQuest.s_cQuestData.IsClear(StoryInfo[i].ID))
					{
						StoryInfo[i].spBaseIcon.spriteName = "Button30";

						m_iClearNum++;
						StoryInfo[i].oNew.SetActive(false);

						// クリアしたならクリアランクをかぶせる
						MQuestMasterData data;
						MQuestMaster.Instance.TryGetMasterData(StoryInfo[i].ID, out data);
						int QuestScore = CQuest.s_cQuestData.GetScore(StoryInfo[i].ID );

						// クリアランクがかぶさるようにする
						if (data.Line_bp1 <= QuestScore)
						{
							// S
							StoryInfo[i].oClearIcon_S.SetActive(true);
						}
						else if (data.Line_bp2 <= QuestScore)
						{
							// A
							StoryInfo[i].oClearIcon_A.SetActive(true);
						}
						else if (data.Line_bp3 <= QuestScore)
						{
							// B
							StoryInfo[i].oClearIcon_B.SetActive(true);
						}
						else if (data.Line_bp4 <= QuestScore)
						{
							// C
							StoryInfo[i].oClearIcon_C.SetActive(true);
						}
						else
						{
							// D
							StoryInfo[i].oClearIcon_D.SetActive(true);
						}
					}
					else
					{
						StoryInfo[i].spBaseIcon.spriteName = "Button2";

						// NEWを表示する
						StoryInfo[i].oNew.SetActive(true);
					}
				}
			}

			// Lines from the previous chapter are destroyed before new ones are made; entry 0 is
			// the template and is kept.
			if (m_aryLineRenderer != null)
			{
				for (int i = 1; i < m_aryLineRenderer.Length; ++i)
				{
					Destroy(m_aryLineRenderer[i].gameObject);
					m_aryLineRenderer[i] = null;
				}
				m_aryLineRenderer = null;
			}

			// ライン設置
			m_oLineTemp.SetActive(true);
			// Each line starts with both ends on quest i, so it has zero length until LineSet
			// stretches it.
			m_aryLineRenderer = new LineRenderer[StoryNum - 1];
			for (int i = 0; i < m_aryLineRenderer.Length; ++i)
			{
				GameObject lineObj;
				
				if( i == 0)
				{
					lineObj = m_oLineTemp;
				}
				else
				{
					lineObj = Instantiate(m_oLineTemp) as GameObject;
				}
				lineObj.transform.parent = m_oWorldMapLine.transform;   // 親置き
				lineObj.transform.localScale = Vector3.one;             // サイズ設定
				lineObj.transform.localPosition = Vector3.zero;

				// 保持
				m_aryLineRenderer[i] = lineObj.GetComponent<LineRenderer>();

				m_aryLineRenderer[i].SetPosition(0, m_HitChapterInfo.QuestInfo[i].Pos); // 始                      
				m_aryLineRenderer[i].SetPosition(1, m_HitChapterInfo.QuestInfo[i].Pos); // 終 (とりあえず同じ場所とする)
			}

			// With a single quest there is no line to draw, so the template's ends go back to the
			// origin.
			if (m_aryLineRenderer.Length != 0)
			{
				LineSet(m_iClearNum);
			}
			else
			{
				LineRenderer oLine;

				oLine = m_oLineTemp.GetComponent<LineRenderer>();
				oLine.SetPosition(0, Vector3.zero); // 始                      
				oLine.SetPosition(1, Vector3.zero); // 終 (とりあえず同じ場所とする)
			}
		}

		// カメラ移動用に選択中のチャプター座標を返す
		public Vector3 GetSelectStoryPos()
		{
			// Needs m_HitChapterInfo to be set.
			return m_HitChapterInfo.Pos;
		}

		// ストーリーの表示を切り替える
		public void DispStory(bool flg)
		{
			m_oChapterTemp.SetActive(flg);
		}

		// ヒットオブジェクトからクエスト一覧から持ってくる
		public void StorySetting(GameObject oHitChapter)
		{
			// ヒットオブジェクト名を取り出し
			string name = oHitChapter.transform.name;

			// 指定チャプター情報を一時保存用
			cQuestInfo[] StoryInfo = null;

			// 指定したチャプターの設定を取り出し
			for (int count = 0; count < m_ChapterInfo.Length; ++count)
			{
				// チャプター名削り出し
				if (m_ChapterInfo[count].ChapterName == name)
				{
					// If several chapters share the name, the last one wins.
					m_HitChapterInfo = m_ChapterInfo[count];
					StoryInfo = m_HitChapterInfo.QuestInfo;
					m_HitChapterInfo.oStory.SetActive(true);
				}

				// 他は表示しなくする
				m_ChapterInfo[count].oChapter.SetActive(false);
			}

			// チャプターが見つからないならクエストじゃないので帰る
			if (StoryInfo == null)
			{
				// Nothing has been rebuilt at this point, but every chapter object is already
				// hidden.
				return;
			}

			// クエクエストの数だけそのオブジェクトを設定
			int iStoryNum = StoryInfo.Length;

			// 上限設定されてるなら上限で
			if (m_HitChapterInfo.LimitQuest != 0)
				if (m_HitChapterInfo.LimitQuest < StoryInfo.Length)
					iStoryNum = m_HitChapterInfo.LimitQuest;

			Transform tStoryBase = m_HitChapterInfo.oStory.transform;

			// 前のデータは削除
			for (int i = 0; i < m_listoStory.Count; ++i)
			{
				Destroy(m_listoStory[i]);
			}
			m_listoStory.Clear();

			// クリアデータリセット
			m_iClearNum = 0;

			// ストーリー分設置
			for (int i = 0; i < iStoryNum; ++i)
			{
				GameObject oStory;
				Transform tStory;

				// 最初は既に作られているものを使用する
				if (i == 0)
				{
					// Slot 0 reuses the quest object "0" under the chapter's oStory base, which the
					// clones below hang under; a base without it gets one from the template.
					tStory = m_HitChapterInfo.oStory.transform.FindChild("0");
					if(tStory == null)
					{
						tStory = (Instantiate(m_oStoryUI) as GameObject).transform;
						tStory.SetParent(tStoryBase);
					}
					
					oStory = tStory.gameObject;

					tStory.name = i.ToString();
				}
				else
				{
					oStory = Instantiate(m_oStoryUI) as GameObject;
					tStory = oStory.transform;
					tStory.SetParent(tStoryBase);
					m_listoStory.Add(oStory);

					// NGUIで使用するため
					tStory.name = i.ToString();
				}

				// スケール
				tStory.localScale = Vector3.one;

				// 座標
				tStory.localPosition = StoryInfo[i].Pos;

				// 自ラのオブジェクトを保持
				StoryInfo[i].oStory = oStory;

				// クリアしたらひっくり返すアイコン参照
				StoryInfo[i].oClearIcon_S = oStory.transform.FindChild("Clear_Icon_S").gameObject;
				StoryInfo[i].oClearIcon_A = oStory.transform.FindChild("Clear_Icon_A").gameObject;
				StoryInfo[i].oClearIcon_B = oStory.transform.FindChild("Clear_Icon_B").gameObject;
				StoryInfo[i].oClearIcon_C = oStory.transform.FindChild("Clear_Icon_C").gameObject;
				StoryInfo[i].oClearIcon_D = oStory.transform.FindChild("Clear_Icon_D").gameObject;
				StoryInfo[i].spBaseIcon = oStory.transform.FindChild("Story_Icon").GetComponent<UISprite>();

				// 「ここまでにNEW」の参照
				StoryInfo[i].oNew = oStory.transform.FindChild("New").gameObject;

				StoryInfo[i].oStory.transform.FindChild("Story_Label").GetComponent<UILabel>().text =
					TextManager.Instance.GetText(eTEXT.QUEST_TITLE, StoryInfo[i].ID);

				// クリアアイコン消しとく
				StoryInfo[i].oClearIcon_S.SetActive(false);
				StoryInfo[i].oClearIcon_A.SetActive(false);
				StoryInfo[i].oClearIcon_B.SetActive(false);
				StoryInfo[i].oClearIcon_C.SetActive(false);
				StoryInfo[i].oClearIcon_D.SetActive(false);

				// フルスロットルすべて開放する場合はすべて開放状態にする
				if (m_HitChapterInfo.AllOpen == true)
				{
					StoryInfo[i].oStory.SetActive(true);
					m_iClearNum++;
					StoryInfo[i].oNew.SetActive(false);
				}
				else
				{
					// 開放済みのみ開放
					if (CQuest.s_cQuestData.GetOpenQuest().Contains(StoryInfo[i].ID))
					{
						StoryInfo[i].oStory.SetActive(true);
					}
					else
					{
						// 見えないようにする
						StoryInfo[i].oStory.SetActive(false);
					}

					// クリアしたちぇっく
					if (CQuest.s_cQuestData.IsClear(StoryInfo[i].ID))
					{
						m_iClearNum++;

						StoryInfo[i].oNew.SetActive(false);

						// クリアランク確認
						MQuestMasterData data;
						MQuestMaster.Instance.TryGetMasterData(StoryInfo[i].ID, out data);
						int QuestScore = CQuest.s_cQuestData.GetScore(StoryInfo[i].ID);

						// クリアランクがかぶさるようにする
						if (data.Line_bp1 <= QuestScore )
						{
							// S
							StoryInfo[i].oClearIcon_S.SetActive(true);
						}
						else if (data.Line_bp2 <= QuestScore )
						{
							// A
							StoryInfo[i].oClearIcon_A.SetActive(true);
						}
						else if (data.Line_bp3 <= QuestScore)
						{
							// B
							StoryInfo[i].oClearIcon_B.SetActive(true);
						}
						else if (data.Line_bp4 <= QuestScore )
						{
							// C
							StoryInfo[i].oClearIcon_C.SetActive(true);
						}
						else
						{
							// D
							StoryInfo[i].oClearIcon_D.SetActive(true);
						}
					}
					else
					{
						// NEWを表示する
						StoryInfo[i].oNew.SetActive(true);
					}
				}
			}

			if (m_aryLineRenderer != null)
			{
				for (int i = 1; i < m_aryLineRenderer.Length; ++i)
				{
					Destroy(m_aryLineRenderer[i].gameObject);
					m_aryLineRenderer[i] = null;
				}
				m_aryLineRenderer = null;
			}

			// ライン設置
			m_oLineTemp.SetActive(true);
			// Line objects live under m_oWorldMapLine, not under the chapter, so hiding chapters
			// does not hide them.
			m_aryLineRenderer = new LineRenderer[iStoryNum - 1];
			for (int i = 0; i < m_aryLineRenderer.Length; ++i)
			{
				GameObject lineObj;
      
				if(i == 0)
				{
					lineObj = m_oLineTemp;
				}
				else
				{
					// ラインはTempが基底なのでそこからOn/Offをしているので
					// チャプター切り替え時に消えちゃうので 消えないように作るTempはキャプターの外においておくこと
					lineObj = Instantiate(m_oLineTemp) as GameObject;
				}
				lineObj.transform.parent = m_oWorldMapLine.transform;   // 親置き
				lineObj.transform.localScale = Vector3.one;             // サイズ設定
				lineObj.transform.localPosition = Vector3.zero;

				// 保持
				m_aryLineRenderer[i] = lineObj.GetComponent<LineRenderer>();

				m_aryLineRenderer[i].SetPosition(0, m_HitChapterInfo.QuestInfo[i].Pos); // 始                      
				m_aryLineRenderer[i].SetPosition(1, m_HitChapterInfo.QuestInfo[i].Pos); // 終 (とりあえず同じ場所とする)
			}

			if (m_aryLineRenderer.Length != 0)
			{
				LineSet(m_iClearNum);

				// Also shows the line root and moves it onto the chapter position.
				DispLine(true);
			}
			else
			{
				LineRenderer oLine;

				oLine = m_oLineTemp.GetComponent<LineRenderer>();
				oLine.SetPosition(0, Vector3.zero); // 始                      
				oLine.SetPosition(1, Vector3.zero); // 終 (とりあえず同じ場所とする)
			}
		}

		public void LineSet(int iLineNum)
		{
			if (iLineNum > m_aryLineRenderer.Length)
				iLineNum = m_aryLineRenderer.Length;

			for (int i = 0; i < iLineNum; ++i)
			{
				m_aryLineRenderer[i].SetPosition(1, m_HitChapterInfo.QuestInfo[i + 1].Pos);
			}

			for(int i = iLineNum; i < m_aryLineRenderer.Length; ++i)
			{
				m_aryLineRenderer[i].SetPosition(1, m_HitChapterInfo.QuestInfo[i].Pos);
			}
		}

		// 候補
		public IEnumerator coLineAct(int iNextQuestID)
		{
			// Grows line m_iClearNum-1 from quest m_iClearNum-1 toward quest m_iClearNum in 15
			// equal steps, one per frame, so m_iClearNum must lie between 1 and the number of
			// lines. It changes neither m_iClearNum nor any data.
			Vector3 vAdd = (m_HitChapterInfo.QuestInfo[m_iClearNum].Pos - m_HitChapterInfo.QuestInfo[m_iClearNum - 1].Pos) / 15f;
			Vector3 vBase = m_HitChapterInfo.QuestInfo[m_iClearNum - 1].Pos;

			for (int i = 0; i < 15; ++i )
			{
				// 早められる前の座標
				vBase += vAdd;
				m_aryLineRenderer[m_iClearNum - 1].SetPosition(1, vBase);
				yield return new WaitForEndOfFrame();
			}

			// NEWをそっと追加しストーリーをアクティブにする
			foreach(CQuestMap.cQuestInfo info in m_HitChapterInfo.QuestInfo)
			{
				// Only the quest with a matching ID is shown with its NEW marker; with no match
				// nothing changes.
				if (info.ID == iNextQuestID)
				{
					info.oNew.SetActive(true);
					info.oStory.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Matches the clicked object's name against each icon's name ("0", "1", …) and returns
		/// that quest's ID, or -1; icons have to be built before this can match.
		/// </summary>
		public int GetQuestID(string HitObjName)
		{
			foreach (CQuestMap.cQuestInfo info in m_HitChapterInfo.QuestInfo)
			{
				if (info.oStory.name == HitObjName)
				{
					return info.ID;
				}
			}

			return -1;
		}

		// ラインのオンオフ
		public void DispLine(bool flg)
		{
			m_oWorldMapLine.SetActive(flg);
			if (flg == true && m_HitChapterInfo != null)
			{
				// Lines use the same local coordinates as the quest icons, so the root must sit on
				// the chapter position for the two to line up.
				m_oWorldMapLine.transform.position = m_HitChapterInfo.Pos;
			}
		}

		// ==================================================================================================
		// クエストクリアの情報を取得する関数
		// ==================================================================================================
		public bool CheckAllClearNormal(int chapterID)
		{
			// An unknown chapter ID gives false.
			foreach(cChapterInfo chapter in m_ChapterInfo)
			{
				if(chapter.ID == chapterID)
				{
					return CheckAllClearNormal(chapter);
				}
			}
			return false;
		}

		private bool CheckAllClearNormal(cChapterInfo chapter)
		{
			// Every entry in QuestInfo is checked, including quests hidden by LimitQuest; a
			// chapter with no quests counts as all cleared.
			foreach (var quest in chapter.QuestInfo)
			{
				if (!CQuest.s_cQuestData.IsClear(quest.ID))
				{
					// 1つでも未クリアならfalse
					return false;
				}
			}

			// 全クリアならtrue
			return true;
		}

		public bool CheckAllClearNormal()
		{
			return CheckAllClearNormal(m_HitChapterInfo);
		}

		/// <summary>
		/// True only when every quest in the chapter has a score of at least its Line_bp1; false
		/// for an unknown ID.
		/// </summary>
		public bool CheckChapterClearRankS(int chapterID)
		{
			foreach (CQuestMap.cChapterInfo chapter in m_ChapterInfo)
			{
				if (chapter.ID == chapterID)
				{
					MQuestMasterData data;
					foreach (var quest in chapter.QuestInfo)
					{

						MQuestMaster.Instance.TryGetMasterData(quest.ID, out data);

						if (CQuest.s_cQuestData.GetScore(quest.ID) < data.Line_bp1)
						{
							// 1つでもクリアランクがS未満ならfalse
							return false;
						}
					}

					// 全てSならtrue
					return true;
				}
			}

			return false;
		}

		// ==================================================================================================
		// 選択中のチャプター内にquestIDはあるか
		// ==================================================================================================
		public bool CheckQuestIDInSelectChapter(int questID)
		{
			foreach (var item in m_HitChapterInfo.QuestInfo)
			{
				if ( item.ID == questID)
				{
					return true;
				}
			}

			return false;
		}

		// ==================================================================================================
		// 選択中のチャプター内に指定したquestIDのアイコンへのアタッチを探します
		// ==================================================================================================
		public GameObject GetQuestPosition(int questID)
		{
			// Returns the quest's icon object from the last build, or null when the ID is not in
			// the selected chapter.
			foreach (var item in m_HitChapterInfo.QuestInfo)
			{
				if ( item.ID == questID)
				{
					return item.oStory;
				}
			}

			return null;
		}

		/// <summary>
		/// Changes the icon of one quest in the selected chapter to its cleared look, using the
		/// stored score to pick the rank. It does not change m_iClearNum or the lines; LineSet or
		/// coLineAct must be called for that.
		/// </summary>
		public void SetClearQuest(int questID, Enum.eDIFFICULTY eClearDifficulty)
		{
			foreach (var item in m_HitChapterInfo.QuestInfo)
			{
				if (item.ID == questID)
				{
					// 背景用アイコン張替え
					item.spBaseIcon.spriteName = "Button30";

					// クリアランクアイコンを消す
					item.oClearIcon_S.SetActive(false);
					item.oClearIcon_A.SetActive(false);
					item.oClearIcon_B.SetActive(false);
					item.oClearIcon_C.SetActive(false);
					item.oClearIcon_D.SetActive(false);

					// 消してあるNEWアイコンを消す
					item.oNew.SetActive(false);

					// クリアしたならクリアランクをかぶせる
					MQuestMasterData data;
					MQuestMaster.Instance.TryGetMasterData(questID, out data);


					// クリアランクかぶせ
					int rank = CQuest.s_cQuestData.GetScore( questID );

					// クリアランクがかぶさるようにする
					if ( data.Line_bp1 <= rank)
					{
						// S
						item.oClearIcon_S.SetActive(true);
					}
					else if (data.Line_bp2 <= rank)
					{
						// A
						item.oClearIcon_A.SetActive(true);
					}
					else if (data.Line_bp3 <= rank)
					{
						// B
						item.oClearIcon_B.SetActive(true);
					}
					else if ( data.Line_bp4 <= rank )
					{
						// C
						item.oClearIcon_C.SetActive(true);
					}
					else
					{
						// D
						item.oClearIcon_D.SetActive(true);
					}
				}
			}
		}


	}
}
