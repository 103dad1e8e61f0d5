/*
 * CTestPartyDraw holds one party's position, angle, team and unit data. Its Draw pushes the party
 * and its four characters to CRenderManager each call. CTestMapDraw.Reset builds 30 parties at
 * seeded random positions, and its Update draws the first m_iMaxPartyWest parties from index 0 and
 * m_iMaxPartyEast parties from index 15.
 */
using UnityEngine;

using Ord.Common;
using Ord.Client.Render;
using Ord.Client.Battle;


namespace Ord.Client
{
	/// <summary>
	/// チームとして描画する
	/// </summary>
	[System.Serializable]
	public class CTestPartyDraw
	{
		public float		m_fAngle				=  0;														//  パーティの向き
		public int			m_iPartyID;																		//  パーティID
		public eTEAMID		m_eTeam;																		//  チームID
		public eBELONGPARTY	m_eBelong;																		//  所属
		public MUnitMasterData	m_cUnitMasterData;															//  キャラマスターデータ
		public Vector3		m_vPosition		= Vector3.zero;													//  パーティの座標

		public int			m_iUnitNo		= 2;														//  キャラ番号
		public float		m_fLightFactor	= 20;

		public CTestPartyDraw( int iPartyID )
		{
			m_iPartyID	= iPartyID;
			// IDs 0 to 14 become west and friendly, and 15 and above become east and enemy.
			if ( m_iPartyID < 15 )
			{
				m_eTeam		= eTEAMID.WEST_TEAM;
				m_eBelong	= eBELONGPARTY.FRIEND;
			}
			else
			{
				m_eTeam		= eTEAMID.EAST_TEAM;
				m_eBelong	= eBELONGPARTY.ENEMY;
			}
		}

		/// <summary>
		/// パーティー描画
		/// </summary>
		public void Draw()
		{
			if( m_cUnitMasterData == null )
			{
				// Master data is looked up once from m_iUnitNo on the first Draw and reused
				// afterwards.
				MUnitMaster.Instance.TryGetMasterData( m_iUnitNo, out m_cUnitMasterData );
			}

			// パーティの座標	
			CRenderManager.UpdatePartyData( m_iPartyID, m_vPosition, m_fAngle, m_fLightFactor, true, m_eBelong, false, false, false );

			for ( int i = 0 ; i < 4 ; i++ )
			{
				// Character IDs are partyID*4+i, so party 3 uses 12 to 15, each offset from the
				// party position by CPartyAgent.s_pvUnitPos[i].
				CRenderManager.UpdateCharacterData(
					m_iPartyID * 4 + i,
					m_iPartyID,
					i,
					1,
					m_vPosition + CPartyAgent.s_pvUnitPos[ i ].ToF(),
					m_fAngle,
					eUNITANIMATION.MOVE,
					1.0f,
					true,
					m_cUnitMasterData,
					null,
					string.Empty
					);
			}

		}
	}

	/// <summary>
	/// マップの描画テスト
	/// </summary>
	public class CTestMapDraw : MonoBehaviour
	{
		public	CTestPartyDraw[]				m_pcParties;									// ★パーティUI用
		public	int						m_iMaxPartyEast = 15;						//  東陣営の参加パーティ数
		public	int						m_iMaxPartyWest = 15;						//  西陣営の参加パーティ数

		public void Reset()
		{
			// The fixed seed gives the same layout on every Reset.
			var eRand = new System.Random( 12345678 );

			m_pcParties	= new CTestPartyDraw[ 30 ];
			for( int iI = 0 ; iI < 30 ; iI++ )
			{
				m_pcParties[iI]				= new CTestPartyDraw( iI );

				float fRange = 140.0f;
				// X and Z fall in -70..70; a NextDouble of 0.25 gives 0.25*140-70 = -35.
				m_pcParties[iI].m_vPosition	= new Vector3( (float)eRand.NextDouble() * fRange - fRange / 2,
															0,
															(float)eRand.NextDouble() * fRange - fRange / 2 );
				m_pcParties[iI].m_fAngle	= (float)eRand.NextDouble() * 360;
			}
		}

		// Use this for initialization
		public void Start(){	}

		// Update is called once per frame
		public void Update()
		{
			//  キャラ位置を更新していく

			for( int iI = 0 ; iI < m_iMaxPartyWest ; iI++ ) 
			{
				// Needs Reset to have filled m_pcParties, and because east indices are offset by
				// 15 into 30 slots, each count must stay at or below 15.
				m_pcParties[iI].Draw();
			}

			for( int iI = 0 ; iI < m_iMaxPartyEast ; iI++ )
			{
				m_pcParties[iI+15].Draw();
			}
		}
	}
}
