/*
 * Holds the map list set in the inspector and the chosen map ID, publishes the last awakened
 * instance through Instance, and finds the chosen map by scanning the list.
 */
using UnityEngine;

namespace Ord.Client
{
	/// <summary>
	/// 開発用：マップのシーンを選んで読み込む(マップ情報をインスペクタで持つ)
	/// </summary>
	public class CSceneMerger : MonoBehaviour
	{
		/// <summary>マップ情報</summary>
		[System.Serializable]
		public class CMapData
		{
			public int		m_iMapID;
			public string	m_sMapName		= string.Empty;
			public string	m_SubTitle		= string.Empty;
			public int		m_iGimmickSetId;
			public int		m_iQuestId;
			public string	m_BGMCueName	= string.Empty;
			public string	m_AmbCueName	= string.Empty;
			/// <summary>施設シーン名</summary>
			public string	m_sFacilityScene	= string.Empty;
			/// <summary>地形シーン名</summary>
			public string	m_sMapScene		= string.Empty;
		}

		private static CSceneMerger s_instance;
		public static CSceneMerger Instance { get { return s_instance; } }

		/// <summary>読み込めるマップ</summary>
		public CMapData[] MapDatas = new CMapData[0];

		/// <summary>選択中のマップID</summary>
		public int CurrentMapID = 0;

		/// <summary>選択中のマップ情報(なければ null)</summary>
		public CMapData CurrentMapData
		{
			get
			{
				// The linear scan skips null slots; with duplicate IDs the first entry wins, and
				// no match gives null.
				for( int i = 0; i < MapDatas.Length; i++ )
				{
					if( MapDatas[i] != null && MapDatas[i].m_iMapID == CurrentMapID )
					{
						return MapDatas[i];
					}
				}
				return null;
			}
		}

		private void Awake()
		{
			// The last Awake wins, and Instance is null before any Awake.
			s_instance = this;
		}
	}
}
