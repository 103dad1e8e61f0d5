/*
 * Keeps a grid of fog flags over a rectangle in the object's local XZ plane, plus an optional
 * matching mesh whose UV x value carries the fog amount for its material. SetLightData maps a
 * world position to the nearest grid vertex and marks every vertex within a radius as lit.
 * CheckFogStatus uses the same mapping to report whether a position is lit. Each LateUpdate first
 * uploads the current UVs to the mesh and then resets the whole grid to fog, so lights set during
 * a frame are drawn once and must be set again on the next frame. SetFogArea resizes the grid to
 * 40% of the given size, and isNoFoW switches the system off.
 */
using UnityEngine;
using System;

namespace Ord.Client.Render
{
    /// <summary>
    /// FOGエリア
    /// </summary>
    public class COrdFogOfWarFogArea : MonoBehaviour
    {
        /// <summary>
        /// CheckFogStatus compares against FOG alone, so any other value counts as lit.
        /// </summary>
        [Flags]
        private enum eFOGSTATUS
        {
            FOG   = 1,//初期化時はここ
            LIGHT = 2,
            UNKNOWN = 256,
        };
        /// <summary>
        /// One entry per mesh vertex, indexed x + m_VertCountX * y, with the same layout as
        /// m_FogVertices and m_FogUvs.
        /// </summary>
        private eFOGSTATUS[] m_eFogStatus;

        /// <summary>
        /// Grid size in local units; at resolution 1, a size of 50 gives 51 vertices per side and
        /// 2601 entries in total.
        /// </summary>
        public int m_FogMeshSizeX = 50;
        public int m_FogMeshSizeY = 50;
        private int m_VertCountX;
        private int m_VertCountY;
        /// <summary>
        /// Half the size minus the area offset; adding a local coordinate to it gives the grid
        /// coordinate, so with no offset the local origin sits at the grid centre.
        /// </summary>
        private float m_HalfMeshSizeX;
        private float m_HalfMeshSizeY;


        /// <summary>
        /// UV x value for unlit vertices; lit vertices get 0.
        /// </summary>
        [SerializeField]
        private float m_FogVolume = 0.3f;
        /// <summary>
        /// Vertices per local unit; nothing here changes it, so vertices are spaced one unit apart.
        /// </summary>
        private float m_NodeResolution = 1.0f;

        /// <summary>
        /// Set only by the four-argument SetFogArea; it shifts the grid relative to the transform.
        /// </summary>
        private float m_AreaOffX = 0;

        private float m_AreaOffY = 0;

        public bool m_isNoFog = false;


        private Mesh m_FogMesh;
        /// <summary>
        /// Must be true in Awake or at a SetFogArea call for the mesh to be built; LateUpdate
        /// rebuilds the mesh when the UVs are missing.
        /// </summary>
        public bool m_isFogMeshRender = false;

        private MeshRenderer m_FogMeshRenderer;
        private Vector3[] m_FogVertices;
        private Vector2[] m_FogUvs;

        public Material m_FogMeshMaterial;

        /// <summary>
        /// フォグを表示を行うかどうかのフラグ
        /// </summary>
        public bool isNoFoW
        {
            set
            {
                m_isNoFog = value;
                // Setting false only clears the flag; when mesh rendering is on, the next
                // LateUpdate re-enables the renderer.
                if (m_isNoFog)
                {
                    // Relies on Awake having run CreateFogArea, because the status array is
                    // created there.
                    for (int i = 0; i < m_eFogStatus.Length; ++i)
                    {
                        m_eFogStatus[i] = eFOGSTATUS.FOG;
                    }

                    if (m_FogMeshRenderer != null && m_FogMeshRenderer.enabled)
                    {
                        m_FogMeshRenderer.enabled = false;
                    }
                }
            }
        }

        private void Awake()
        {
            CreateFogArea();
            if (m_isFogMeshRender)
            {
                CreateFogMesh();
            }
        }

        private void LateUpdate()
        {
            if (m_isNoFog)
            {
                return;
            }

            if (m_isFogMeshRender)
            {
                if (m_FogUvs == null)
                {
                    // Destroyされたら再生成
                    CreateFogMesh();
                }
                // Uploads the UVs lit since the last LateUpdate before they are reset below, so
                // the lights set this frame are the ones drawn.
                m_FogMesh.uv = m_FogUvs;
            }

            if (!m_isFogMeshRender)
            {
                if (m_FogMeshRenderer != null && m_FogMeshRenderer.enabled)
                {
                    m_FogMeshRenderer.enabled = false;
                }

                // なにもやっていない状態に更新しなおしておく
                for (int i = 0; i < m_eFogStatus.Length; ++i)
                {
                    m_eFogStatus[i] = eFOGSTATUS.FOG;
                }
            }
            else
            {
                if (m_FogUvs == null)
                {
                    // Destroyされたら再生成
                    CreateFogMesh();
                }

                // フォグ描画していないのにフォグ描画部分がされていたらフォグ描画開始
                if ( ! m_FogMeshRenderer.enabled )
                {
                    m_FogMeshRenderer.enabled = true;
                }
                // Resets every vertex after the upload, so SetLightData calls must come each frame
                // before this runs to stay visible.
                for (int i = 0; i < m_FogUvs.Length; ++i)
                {
                    m_FogUvs[i].x = m_FogVolume;
                    m_eFogStatus[i] = eFOGSTATUS.FOG;
                }
            }
        }

        /// <summary>
        /// フォグエリア設定用
        /// </summary>
        /// <param name="sizeX"></param>
        /// <param name="sizeY"></param>
        public void SetFogArea(int sizeX, int sizeY)
        {
            // アリーナ側のフォグが足りなすぎるのでマップの半分のサイズで描画しよう
            m_FogMeshSizeX = Mathf.CeilToInt(sizeX * 0.4f);
            // For example, a size of 100 x 75 gives a 40 x 30 grid, that is 41 x 31 vertices.
            m_FogMeshSizeY = Mathf.CeilToInt(sizeY * 0.4f);
            CreateFogArea();

            if (m_isFogMeshRender)
            {
                // メッシュ再生成
                CreateFogMesh();
            }
        }

        /// <summary>
        /// フォグエリア設定用(アリーナだけ使う用)
        /// </summary>
        /// <param name="sizeX"></param>
        /// <param name="sizeY"></param>
        public void SetFogArea(int sizeX, int sizeY, int areaOffX, int areaOffY)
        {
            // アリーナ側のフォグが足りなすぎるのでマップの半分のサイズで描画しよう
            m_FogMeshSizeX = Mathf.CeilToInt(sizeX * 0.4f);
            m_FogMeshSizeY = Mathf.CeilToInt(sizeY * 0.4f);
            // FogAreaを移動させるように変更
            m_AreaOffX = Mathf.CeilToInt( areaOffX * 0.4f ) * 0.5f;
            // Offsets are scaled by 0.4 like the size, rounded up, then halved; an offset of 10
            // gives ceil(4) * 0.5 = 2 units, which CreateFogArea subtracts from the half size.
            m_AreaOffY = Mathf.CeilToInt( areaOffY * 0.4f ) * 0.5f;
            // Must come after the offsets are set, because CreateFogArea reads them into the half
            // sizes.
            CreateFogArea();

            if (m_isFogMeshRender)
            {
                // メッシュ再生成
                CreateFogMesh();
            }
        }
        /// <summary>
        /// フォグエリア設定用
        /// </summary>
        private void CreateFogArea()
        {
            // The int cast truncates before the extra edge vertex is added; at resolution 1 the
            // size passes through unchanged.
            m_VertCountX = ((int)(m_FogMeshSizeX * m_NodeResolution) + 1);
            m_VertCountY = ((int)(m_FogMeshSizeY * m_NodeResolution) + 1);
            m_HalfMeshSizeX = (m_FogMeshSizeX * 0.5f) - m_AreaOffX;
            m_HalfMeshSizeY = (m_FogMeshSizeY * 0.5f) - m_AreaOffY;

            // A new array replaces the old one, so every previously lit cell is dropped.
            m_eFogStatus = new eFOGSTATUS[m_VertCountX * m_VertCountY];

            for (int i = 0; i < m_eFogStatus.Length; ++i)
            {
                m_eFogStatus[i] = eFOGSTATUS.FOG;
            }
            return;

        }

        /// <summary>
        /// フォグエリア設定用
        /// </summary>
        private void CreateFogMesh()
        {
            // 飾りに使うだけならBest最適
            if ( m_FogMeshRenderer == null && m_FogMesh == null )
            {
                // Components are added only on the first build; later builds reuse the same mesh
                // and just clear it.
                gameObject.AddComponent<MeshFilter>();
                gameObject.AddComponent<MeshRenderer>();

                m_FogMeshRenderer = GetComponent<MeshRenderer>();
                m_FogMeshRenderer.material = m_FogMeshMaterial;

                m_FogMesh = GetComponent<MeshFilter>().mesh;
            }

            // Clearing first lets a vertex array of a new length be assigned without the old
            // triangle indices pointing past it.
            m_FogMesh.Clear();

            // フォグの描画用のテーブルを探す
            m_FogVertices = new Vector3[m_eFogStatus.Length];

            // メッシュ頂点を生成
            float divideSize = 1.0f / m_NodeResolution;
            // The grid starts at minus the half size, so with a size of 50 and no offset it runs
            // from -25 to 25 on both axes.
            Vector3 addVec3 = new Vector3( -m_HalfMeshSizeX, 0, -m_HalfMeshSizeY );
	        for (int y = 0; y < m_VertCountY; ++y)
	        {
	       	    for (int x = 0; x < m_VertCountX; ++x)
		        {
			        // Row-major index, matching the status array.
			        int ind = (x + m_VertCountX * y);
                    m_FogVertices[ind] = addVec3 + new Vector3(x * divideSize, 0.0f, y * divideSize);
		        }
	        }

            // メッシュにUVを割り当てます
            m_FogUvs = new Vector2[m_FogVertices.Length];
            for (int i = 0; i < m_FogVertices.Length; ++i)
            {
                // Every vertex starts fogged.
                m_FogUvs[i] = new  Vector2( m_FogVolume, m_FogVolume );
            }

            // メッシュにポリゴンを割り当てます
            int[] triangles = new int[ ( m_VertCountX - 1 ) * ( m_VertCountY - 1 ) * 6];
            int triIndex = 0;
            for ( int y = 0; y < m_VertCountY - 1; ++y )
            {
                for ( int x = 0; x < m_VertCountX - 1; ++x )
                {
                    // Each cell is split into two triangles: (x,y),(x,y+1),(x+1,y) and
                    // (x,y+1),(x+1,y+1),(x+1,y). A 51 x 51 grid needs 50 * 50 * 6 = 15000 indices.
                    triangles[ triIndex ]     = ( y     *  m_VertCountX )  + x;
                    triangles[ triIndex + 1 ] = ( (y+1) *  m_VertCountX )  + x;
                    triangles[ triIndex + 2 ] = ( y     *  m_VertCountX )  + (x+1);
                    triangles[ triIndex + 3 ] = ( (y+1) *  m_VertCountX )  + x;
                    triangles[ triIndex + 4 ] = ( (y+1) *  m_VertCountX )  + (x+1);
                    triangles[ triIndex + 5 ] = ( y     *  m_VertCountX )  + (x+1);

                    triIndex += 6;
                }
            }

            // メッシュに値を反映させます
            m_FogMesh.vertices = m_FogVertices;
            m_FogMesh.uv = m_FogUvs;
            m_FogMesh.triangles = triangles;
            m_FogMesh.RecalculateNormals();
        }


        /// <summary>
        /// 明かり状態になっているのか？（フォグ無しまたは明かり状態ならtrue）
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool CheckFogStatus(Vector3 pos)
        {
            if (m_isNoFog)
            {
                return true;
            }

            // Works in local space, so the grid follows the transform's position, rotation and
            // scale; local z selects the grid row.
            pos = transform.InverseTransformPoint(pos);

            // Rounds to the nearest vertex; with a half size of 25, a local x of 3.4 gives column
            // 28.
            int x = Mathf.RoundToInt((m_HalfMeshSizeX + pos.x) * m_NodeResolution);
            int y = Mathf.RoundToInt((m_HalfMeshSizeY + pos.z) * m_NodeResolution);

            // A position outside the grid falls through to return false, so it counts as fogged.
            int noInd = x + (m_VertCountX * y);

            if (x >= 0 && x < m_VertCountX && y >= 0 && y < m_VertCountY && noInd < m_eFogStatus.Length)
            {
                return m_eFogStatus[noInd] == eFOGSTATUS.FOG ? false : true;
            }

            return false;
        }

        /// <summary>
        /// 敵からもらう位置情報から自分の周囲の状態を明かりにする
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="radius"></param>
        public void SetLightData(Vector3 pos, float radius)
        {
            if (m_isNoFog)
            {
                return;
            }
            pos = transform.InverseTransformPoint(pos);

            int x = Mathf.RoundToInt((m_HalfMeshSizeX + pos.x) * m_NodeResolution);
            int y = Mathf.RoundToInt((m_HalfMeshSizeY + pos.z) * m_NodeResolution);
            int noInd = x + (m_VertCountX * y);

            // When the centre falls outside the grid, nothing is lit, even if the radius would
            // reach inside.
            if (x >= 0 && x < m_VertCountX && y >= 0 && y < m_VertCountY && noInd < m_eFogStatus.Length)
            {
                // メッシュの縮小伸縮にあわせる
                radius *= m_NodeResolution;

                // Compares squared distances, so no square root is needed.
                float sqRadius = radius * radius;
                int aX, aY;
                // Clamps the box to the grid. The loops use an exclusive upper bound, so one is
                // added to reach the vertices at x + radius and y + radius.
                int tx = Mathf.Clamp(x - (int)radius, 0, int.MaxValue);
                int bx = Mathf.Clamp(x + (int)radius + 1, 0, m_VertCountX);
                // Exclusive upper row bound; the lower row bound is clamped in the inner loop
                // header.
                int ty = Mathf.Clamp(y + (int)radius + 1, 0, m_VertCountY);

                // The centre vertex is held in x and y of a Vector3, so distances are measured in
                // grid cells.
                Vector3 v3A = new Vector3(x, y);
                Vector3 v3B = Vector3.zero;

                for (aX = tx; aX < bx; ++aX)
                {
                    for (aY = Mathf.Clamp(y - (int)radius, 0, int.MaxValue); aY < ty; ++aY)
                    {

                        v3B.x = aX;
                        v3B.y = aY;
                        v3B.z = 0;

                        // Strictly less than the radius: with radius 2 and centre (10,10), vertex
                        // (12,10) has a squared distance of 4, which is not below 4, so it stays
                        // fogged.
                        if ((v3A - v3B).sqrMagnitude < sqRadius)
                        {
                            if (m_isFogMeshRender)
                            {
                                if (m_FogUvs == null)
                                {
                                    CreateFogMesh();
                                }
                                // A UV x of 0 marks the vertex as lit for the material.
                                m_FogUvs[aX + (m_VertCountX * aY)].x = 0.0f;
                            }
                            m_eFogStatus[aX + (m_VertCountX * aY)] = eFOGSTATUS.LIGHT;
                        }
                    }
                }

            }

            return;
        }
    }
}
