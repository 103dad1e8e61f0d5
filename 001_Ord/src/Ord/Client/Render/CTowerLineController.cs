/*
 * Draws one Vectrosity segment from the player's party to a chosen tower. The first CreateLine or
 * CreateLineFromPT builds it through InitLine, and the used flag records that it exists. Update
 * moves its two points from CRenderData every frame, or hides it while m_TowerControllNo is -1.
 * Most delete methods only reset that index; DeleteAllLine destroys the line, so the next create
 * rebuilds it. NoTower turns every method except Start into a no-op.
 */
using Ord.Common;
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
using Ord.Client;
using Ord.Client.Render.Data;

namespace Ord.Client.Render
{
	public class CTowerLineController : CWrapBehaviour
	{
		public bool NoTower;
		public float LineWidth = 10f;
		public float LineTextureScale = -5f;
		public Material MaterialPlayerLine;
		private VectorLine towerLine;
		public Vector3 [] FriendPoints;
		public bool Continuous = true;
		private bool used; // Update()防止用フラグ
		public float TargetHeight = 10f; // ターゲットの上
		public int m_TowerControllNo = -1;
		private float widthRate = 1f;
		public GameObject VC3;

		public override void Start()
		{
			// Moves an existing object named LineManager under this one when the scene has it.
			GameObject LineManager = GameObject.Find( "LineManager" );
			if ( (bool)LineManager )
			{
				LineManager.transform.parent = m_tTransform;
			}
		}

		public void InitLine()
		{
			if ( NoTower )
			{
				return;
			}
			FriendPoints = new Vector3[2];
			widthRate = Camera.main.pixelHeight / 640f;
			List<Vector3> LineVertex = new List<Vector3>( FriendPoints );
			// Two points with LineType.Discrete form a single segment; width scales with camera
			// pixel height divided by 640.
			towerLine = new VectorLine( "FriendTowerLine", LineVertex, MaterialPlayerLine.mainTexture, LineWidth * widthRate, LineType.Discrete, Joins.Weld );
			if ( !Continuous )
			{
				towerLine.textureScale = LineTextureScale;
			}
			towerLine.AddNormals();
            towerLine.active = true;
            
            towerLine.Draw3DAuto();
			m_TowerControllNo = -1;
			used = true;
		}

		public override void Awake()
		{
			base.Awake();

		}

		public override void Update()
		{
			if ( !used )
			{
				return;
			}
			if ( NoTower )
			{
				return;
			}
			if ( CRenderData.PartyData != null )
			{
				int id = CRenderData.m_PlayerPartyDataNo;
				if ( m_TowerControllNo != -1 )
				{
					towerLine.points3[0] = CRenderData.PartyData[id].m_WorldPosition;
					// The tower end is raised by TargetHeight, 10 units by default.
					towerLine.points3[1] = CRenderData.TowerData[m_TowerControllNo].m_WorldPosition + new Vector3( 0, TargetHeight, 0 );
					towerLine.active = true;
					towerLine.drawStart = 0;
					towerLine.drawEnd = 1;
				}
				else
				{
					towerLine.active = false;
				}
			}
            
		}

		public int CreateLineFromPT( int ptID, int towerNo )
		{
		
			// Only the player's own party can own the line; any other id gets -1 and changes
			// nothing.
			if ( CRenderData.m_PlayerPartyDataNo != ptID )
			{
				return -1;
			}
			if ( NoTower )
			{
				return -1;
			}
			if ( !used )
			{
				InitLine();
			}
			m_TowerControllNo = towerNo;
			return ptID;
		}
		
		public int CreateLine( int towerNo )
		{
			if ( NoTower )
			{
				return -1;
			}
			if ( !used )
			{
				InitLine();
			}
			m_TowerControllNo = towerNo;
			return CRenderData.m_PlayerPartyDataNo;
		}

		public void DeleteLineFromPT( int ptID )
		{
			if ( CRenderData.m_PlayerPartyDataNo != ptID )
			{
				return;
			}
			if ( NoTower )
			{
				return;
			}
			if ( !used )
			{
				return;
			}
			m_TowerControllNo = -1;
		}

		public void DeleteLine( )
		{
			if ( NoTower )
			{
				return;
			}
			if ( !used )
			{
				return;
			}
			m_TowerControllNo = -1;
		}

		public void DeleteAllLine()
		{
			if ( NoTower )
			{
				return;
			}
			if ( !used )
			{
				return;
			}
			FriendPoints = null;
			VectorLine.Destroy( ref towerLine );
			m_TowerControllNo = -1;
			used = false;
		}
	}
}
