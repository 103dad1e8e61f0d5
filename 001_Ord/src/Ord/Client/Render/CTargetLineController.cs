/*
 * Draws curved 3D target lines between actors and targets with Vectrosity, using a pool of
 * CTargetLine slots. CreateLine takes a free slot, marked 1 in used, and returns its index as a
 * handle; UpdateLine moves its end points and DeleteLine starts its fade. Each Update runs
 * OnUpdate on every used slot. OnUpdate grows the line over attackTime, fades it over deleteTime
 * and returns 0 when done, which frees the slot. Shape and timing come from the static
 * DesignParam, which Awake fills through InitTargetLine.
 */
using Ord.Common;
using UnityEngine;
using Vectrosity;
using System;
using System.Collections.Generic;
using Ord.Client;
using Ord.Client.Render.Data;

namespace Ord.Client.Render
{
    public class CTargetLineController : CWrapBehaviour
    {
        public class CTargetLine
        {
            public float m_fPhase_Attack;
            public float m_fPhase_Delete;
            public bool deleteflag;
            public Vector3 actorPos;
            public Vector3 targetPos;
            public VectorLine m_cLine;
            private int PointsNum = 16;
            public eBELONGPARTY belongPT;
            public Vector3[] Points;
            private float widthRate = 1f;

            /// <summary>
            /// Returns 1 while the line is still shown and 0 after its fade ends; the controller
            /// stores the result in used. Once the attack phase reaches 1, deleteflag is set every
            /// frame, so a line fades after growing even without DeleteLine.
            /// </summary>
            public int OnUpdate()
            {
                if ( m_fPhase_Attack < 1f )
                {
                    m_fPhase_Attack += Time.deltaTime / DesignParam.attackTime;
                    // drawEnd reveals the curve point by point: with attackTime 0.5, after 0.25 s
                    // the phase is 0.5 and drawEnd is (int)(15 * 0.5) = 7.
                    m_cLine.drawEnd = (int)( (float)(PointsNum - 1) * m_fPhase_Attack );
                }
                else
                {
                    deleteflag = true;
                }

                if ( deleteflag )
                {
                    // Alpha falls linearly from 1 to 0 as m_fPhase_Delete goes from 0 to
                    // deleteTime, and the end points are re-read so a fading line still follows
                    // its actors.
                    m_cLine.SetColor( new Color( 1f, 1f, 1f, ( 1f - m_fPhase_Delete / DesignParam.deleteTime ) ) );
                        SetVertex( actorPos, targetPos );
                        m_cLine.Draw3D();
                    m_fPhase_Delete += Time.deltaTime;
                    if ( m_fPhase_Delete > DesignParam.deleteTime )
                    {
						// Resetting the phase and flag lets CreateLine reuse the slot, since
						// CreateLine resets only the attack phase.
						m_cLine.active = false;
                        m_fPhase_Delete = 0f;
                        deleteflag = false;
                        return 0;
                    }
                }
                else
                {
                    m_cLine.color = new Color( 1f, 1f, 1f, 1f );
                    SetVertex( actorPos, targetPos );
                    m_cLine.Draw3D();
                }
				return 1;
            }

            /// <summary>
            /// Samples an arc at t = i/15 from actorPos to targetPos, with a peak height that
            /// shrinks with distance d. With the inspector defaults, 10 + 40 * 20 / (d + 20) gives
            /// 50 at d = 0 and 30 at d = 20, and it tends to 10. Player and enemy lines swap in
            /// their own base height for LineHeight.
            /// </summary>
            public void SetVertex( Vector3 actorPos, Vector3 targetPos )
            {
                // rel is the end-to-end vector turned 90 degrees about the Y axis, with the same
                // length.
                Vector3 rel = Quaternion.Euler( 0, 90, 0 ) * ( targetPos - actorPos );
                float LineHeight = DesignParam.LineHeight + DesignParam.HeightChange * DesignParam.HalfChangeDistance / ( ( targetPos - actorPos ).magnitude + DesignParam.HalfChangeDistance );
				if(belongPT == eBELONGPARTY.PLAYER)
				{
					LineHeight = DesignParam.LineHeightPlayer + DesignParam.HeightChange * DesignParam.HalfChangeDistance / ( ( targetPos - actorPos ).magnitude + DesignParam.HalfChangeDistance );
				}
				if(belongPT == eBELONGPARTY.ENEMY)
				{
					LineHeight = DesignParam.LineHeightEnemy + DesignParam.HeightChange * DesignParam.HalfChangeDistance / ( ( targetPos - actorPos ).magnitude + DesignParam.HalfChangeDistance );
				}
                // ah = 4 * LineHeight, so LineHeight - (t - 0.5)^2 * ah is 0 at both ends and
                // LineHeight at t = 0.5, lifting the middle into a parabola.
                float ah = LineHeight / ( 0.5f * 0.5f );

                for ( int i = 0 ; i < this.PointsNum ; i++ )
                {
                    Points[ i ] = actorPos + ( 1f / ( this.PointsNum - 1 ) ) * i * ( targetPos - actorPos );
					if(belongPT == eBELONGPARTY.ENEMY)
					{
                    	// Enemy lines also bow sideways by rel * (0.25 - (t - 0.5)^2): zero at the
                    	// ends and close to a quarter of the distance near the middle.
                    	Points[ i ] += rel * ( 0.25f - ( ( 1f / ( this.PointsNum - 1 ) ) * i - 0.5f ) * ( ( 1f / ( this.PointsNum - 1 ) ) * i - 0.5f ) );
					}
                    Points[ i ].y -= ( ( 1f / ( this.PointsNum - 1 ) ) * i - 0.5f ) * ( ( 1f / ( this.PointsNum - 1 ) ) * i - 0.5f ) * ah;
                    Points[ i ].y += LineHeight;
                }
				// With 16 points no sample sits at t = 0.5. Indices 7 and 8 straddle it, and when
				// they are under 2 units apart both move to their midpoint.
				if(( Points[PointsNum / 2 - 1] - Points[PointsNum / 2] ).magnitude < 2f )
				{
					Points[PointsNum / 2] = ( Points[PointsNum / 2 - 1] + Points[PointsNum / 2] ) * 0.5f;
					Points[PointsNum / 2 - 1] = Points[PointsNum / 2];
				}
                for ( int i = 0 ; i < this.PointsNum ; i++ )
                {
                    m_cLine.points3[ i ] = Points[ i ];
                }
            }
            /// <summary>
            /// Builds an inactive 16-point line from zeroed points. Width scales with screen
            /// height: LineWidth 10 on a 1280-pixel-high camera gives 20. Camera.main must exist
            /// here.
            /// </summary>
            public void Initialize()
            {
                this.Points = new Vector3[this.PointsNum];
                List<Vector3> LineVertex = new List<Vector3>( this.Points );
                widthRate = Camera.main.pixelHeight / 640f;
                m_cLine = new VectorLine( "TargetLine", LineVertex, (Texture)null, DesignParam.LineWidth * widthRate, LineType.Continuous, Joins.Weld );
                m_cLine.textureScale = DesignParam.LineTextureScale;
                m_cLine.active = false;
				m_cLine.AddNormals();
                m_cLine.Draw3DAuto();
            }
        }

        public bool NoMovePos;
        public Material MaterialEnemyLine;
        public Material MaterialPlayerLine;
        /// <summary>
        /// Pool size, read from the inspector by InitTargetLine and raised by one each time nextID
        /// finds no free slot.
        /// </summary>
        public int maxLineNum;
        /// <summary>
        /// Per slot: 1 while the line is shown or fading, 0 when free.
        /// </summary>
        public int[] used;
        private CTargetLine[] m_cTargetLines;
        public Camera mCamera;
        private MaterialPropertyBlock MPB;
        private Material MaterialEnemyLineCopy;
        private Material MaterialPlayerLineCopy;
        private int defaultMaxLineNum;

        public class CDesignParam
        {
            public float LineWidth;
            public float LineTextureScale;
            public float LineHeight;
            public float LineHeightPlayer;
            public float LineHeightEnemy;
            public float HeightChange;
            public float HalfChangeDistance;
            public float attackTime;
            public float deleteTime;
        }
        /// <summary>
        /// One static instance shared by every controller; each InitTargetLine overwrites it with
        /// that controller's inspector values.
        /// </summary>
        private static CDesignParam s_cDesignParam;
        public static CDesignParam DesignParam
        {
            get
            {
                if ( s_cDesignParam == null )
                    s_cDesignParam = new CDesignParam();
                return s_cDesignParam;
            }
        }

        /// <summary>
        /// Inspector values copied into DesignParam by InitTargetLine; LineWidth is also read
        /// directly when nextID grows the pool.
        /// </summary>
        public float LineWidth = 10f;
        public float LineTextureScale = -5f;
        public float LineHeight = 10f;
        public float LineHeightPlayer = 13f;
        public float LineHeightEnemy = 10f;
        public float HeightChange = 40f;
        public float HalfChangeDistance = 20f;
        public float attackTime = 0.5f;
        public float deleteTime = 0.5f;
        private int PointsNum = 16;
        private float widthRate = 1f;

        public override void Start()
        {
			
        }

        public override void Awake()
        {
            // base.Awake sets m_tTransform, which InitTargetLine needs to parent the line objects.
            base.Awake();
            InitTargetLine();
        }

        public override void Update()
        {
            for ( int i = 0 ; i < maxLineNum ; i++ )
            {
                if ( used[i] == 1 )
                {
                    used[i] = m_cTargetLines[i].OnUpdate();
                }
            }
        }
	
        /// <summary>
        /// Returns the first free slot after marking it used. When all are taken both arrays grow
        /// by one: with maxLineNum 4 the new slot is index 4 and maxLineNum becomes 5. That line is
        /// built here, not by Initialize, so it gets no normals, textureScale or parent transform.
        /// </summary>
        int nextID()
        {
            for ( int index = 0 ; index < maxLineNum ; ++index )
            {
                if ( used[index] == 0 )
                {
                    used[index] = 1;
                    return index;
                }
            }

			Array.Resize( ref m_cTargetLines, maxLineNum+1);
			Array.Resize( ref used, maxLineNum+1);

			m_cTargetLines[maxLineNum] = new CTargetLine();
            m_cTargetLines[maxLineNum].Points = new Vector3[PointsNum];

            List<Vector3> sheetVertex = new List<Vector3>( m_cTargetLines[maxLineNum].Points );

            m_cTargetLines[maxLineNum].m_cLine = new VectorLine( "TargetLine", sheetVertex, (Texture)null, LineWidth*widthRate, LineType.Continuous, Joins.Weld );
            m_cTargetLines[maxLineNum].m_cLine.active = false;
            m_cTargetLines[maxLineNum].m_cLine.Draw3DAuto();
            m_cTargetLines[maxLineNum].m_cLine.layer = 0;
            int oldMaxLine = maxLineNum;
            used[maxLineNum]= 1;
            maxLineNum++;
            return oldMaxLine;
        }

        /// 生成する場合の所属PT, 開始positionとエンドposition
        public int CreateLine( eBELONGPARTY pt, Vector3 actorPos, Vector3 targetPos )
        {
            // Checked before nextID so a missing main camera takes no slot.
            if ( Camera.main == null )
                return -1;
            int emptyNo = nextID();
            m_cTargetLines[ emptyNo ].belongPT = pt;
            m_cTargetLines[ emptyNo ].m_cLine.active = true;
            m_cTargetLines[ emptyNo ].SetVertex( actorPos, targetPos );
			// Each party shares one material copy made on first use, while the texture is read
			// from the inspector material.
			switch ( pt )
			{
				case eBELONGPARTY.PLAYER:
					if ( MaterialPlayerLineCopy == null )
					{
						MaterialPlayerLineCopy = UnityEngine.Object.Instantiate( this.MaterialPlayerLine );
					}
					m_cTargetLines[ emptyNo ].m_cLine.material = MaterialPlayerLineCopy;
					m_cTargetLines[ emptyNo ].m_cLine.texture = MaterialPlayerLine.mainTexture;
					break;
				case eBELONGPARTY.ENEMY:
					if ( MaterialEnemyLineCopy == null )
					{
						MaterialEnemyLineCopy = UnityEngine.Object.Instantiate( this.MaterialEnemyLine );
					}
					m_cTargetLines[ emptyNo ].m_cLine.material = MaterialEnemyLineCopy;
					m_cTargetLines[ emptyNo ].m_cLine.texture = MaterialEnemyLine.mainTexture;
					break;
				default:
					CLogMan.Log( "不正な所属ptが入力されました。PLAYERかENEMYをいれてください" );
					return -1;
			}
            MPB.Clear();
            MPB.AddFloat( "_Alpha", 1f );
            m_cTargetLines[ emptyNo ].m_fPhase_Attack = 0f;
            // With the phase just reset to 0 this gives drawEnd 0, so the line starts at its first
            // point and OnUpdate extends it.
            m_cTargetLines[ emptyNo ].m_cLine.drawEnd = (int)( (float)(PointsNum - 1) * m_cTargetLines[ emptyNo ].m_fPhase_Attack / 0.5f );
            m_cTargetLines[ emptyNo ].m_cLine.drawStart = 0;
            m_cTargetLines[ emptyNo ].actorPos = actorPos;
            m_cTargetLines[ emptyNo ].targetPos = targetPos;
            return emptyNo;
        }

        public void DeleteLine( int ControllNo )
        {
            if ( ControllNo < 0 )
            {
                return;
            }
            if ( ControllNo >= maxLineNum )
            {
                return;
            }
            // Only starts the fade; the slot stays used until OnUpdate finishes the fade and
            // returns 0.
            m_cTargetLines[ ControllNo ].deleteflag = true;
        }

        public void InitTargetLine()
        {
            DesignParam.attackTime = this.attackTime;
            DesignParam.deleteTime = this.deleteTime;
            DesignParam.HalfChangeDistance = this.HalfChangeDistance;
            DesignParam.HeightChange = this.HeightChange;
            DesignParam.LineHeight = this.LineHeight;
            DesignParam.LineHeightEnemy = this.LineHeightEnemy;
            DesignParam.LineHeightPlayer = this.LineHeightPlayer;
            DesignParam.LineTextureScale = this.LineTextureScale;
            DesignParam.LineWidth = this.LineWidth;
            if ( MaterialPlayerLineCopy == null )
            {
                MaterialPlayerLineCopy = UnityEngine.Object.Instantiate( this.MaterialPlayerLine );
            }
            if ( MaterialEnemyLineCopy == null )
            {
                MaterialEnemyLineCopy = UnityEngine.Object.Instantiate( this.MaterialEnemyLine );
            }
            mCamera = Camera.main;
            // Vectrosity draws 3D lines against this camera, so it is set before any line is
            // built.
            VectorLine.SetCamera3D( this.mCamera );
            // DeleteAllLine sets maxLineNum to 0, so the inspector count is saved here and
            // restored after.
            int lineNum = maxLineNum;
            DeleteAllLine();
            maxLineNum = lineNum;
            // 同時描画数.
            m_cTargetLines = new CTargetLine[ maxLineNum ];
            used = new int[ maxLineNum ];
            widthRate = Camera.main.pixelHeight / 640f;
            for ( int i = 0 ; i < maxLineNum ; ++i )
            {
                m_cTargetLines[ i ] = new CTargetLine();
                m_cTargetLines[ i ].Initialize();
                used[i] = 0;
                m_cTargetLines[ i ].m_cLine.drawTransform.parent = this.m_tTransform;
            }
            MPB = new MaterialPropertyBlock();
        }

        public void DeleteAllLine()
        {
            if ( MaterialEnemyLineCopy != null )
            {
                UnityEngine.Object.Destroy( MaterialPlayerLineCopy );
            }
            if ( MaterialPlayerLineCopy != null )
            {
                UnityEngine.Object.Destroy( MaterialEnemyLineCopy );
            }
            if ( used == null)
                return;
            for ( int i = 0 ; i < used.Length; i++ )
            {
                if ( used[i] == 1 )
                {
                    used[i] = 0;
                    DeleteLine( i );
                }
            }
            if ( m_cTargetLines != null )
            {
                // Destroys the VectorLine of each slot from defaultMaxLineNum upward; both arrays
                // are then shrunk to zero length.
                for ( int i = this.defaultMaxLineNum ; i < this.maxLineNum ; i++ )
                {
                    if ( m_cTargetLines.Length > i && m_cTargetLines[ i ] != null &&  m_cTargetLines[ i ].m_cLine != null )
                    {
                        VectorLine.Destroy( ref m_cTargetLines[ i ].m_cLine );
                    }
                }
            }
            maxLineNum = 0;

            Array.Resize( ref m_cTargetLines, maxLineNum );
            Array.Resize( ref used, maxLineNum);
        }

        public void UpdateLine( int ControllNo, Vector3 actorPos, Vector3 targetPos )
        {
            // With NoMovePos set, lines keep the end points given at CreateLine.
            if ( NoMovePos )
            {
                return;
            }
            if ( ControllNo < 0 )
            {
                return;
            }
            if ( ControllNo >= maxLineNum )
            {
                return;
            }
            if ( used[ControllNo] != 1 )
            {
                return;
            }
            // Only the stored ends change; OnUpdate rebuilds the curve from them on the next
            // frame.
            m_cTargetLines[ ControllNo ].actorPos = actorPos;
            m_cTargetLines[ ControllNo ].targetPos = targetPos;
        }
    } // CTargetLineController.
} // namespace Ord.Client.Render.
