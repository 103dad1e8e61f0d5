/*
 * Draws a flat skill-area shape on a child object. CSkillRangeRender receives a shape kind and two
 * numbers. It places and rotates its own transform, then converts the numbers into a local scale
 * and tells CSkillRangeMeshRenderer which template mesh to copy. CSkillRangeMeshRenderer owns one
 * runtime mesh and overwrites it with the geometry of a serialized template mesh chosen by index.
 * The mesh is then stretched through the transform scale rather than by editing vertices. Finally
 * it swaps in a friend or enemy material.
 */
using UnityEngine;
using Ord.Common.Enum;

namespace Ord.Client.Render
{
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    public class CSkillRangeMeshRenderer : MonoBehaviour
    {
        MeshRenderer m_MeshRenderer;
        MeshFilter 	m_MeshFilter;

        /// <summary>
        /// Template meshes by index: 0 square, 1 triangle, 2 reverse triangle, 3 to 7 fans of 36,
        /// 72, 108, 144 and 180 degrees, and 8 circle. The array must hold at least nine entries.
        /// </summary>
        [SerializeField]
        Mesh[]		m_Mesh;
        Mesh 				m_RenderMesh;

        [SerializeField]
        Material 			m_TargetFriendMaterial;

        [SerializeField]
        Material 			m_TargetEnemyMaterial;

        void Awake()
        {
            m_MeshRenderer		= GetComponent<MeshRenderer>();
            m_MeshFilter 		= GetComponent<MeshFilter>();
            // A private mesh is assigned to sharedMesh. Copying into it leaves the template assets
            // in m_Mesh unchanged.
            m_RenderMesh 		= new Mesh();
            m_RenderMesh.name 	= "RangeMesh";
            m_MeshFilter.sharedMesh = m_RenderMesh;
        }

        void Update()
        {
        }

        /// <summary>
        /// Clear runs first so that the old triangle indices never refer to vertices that the new
        /// vertex array no longer has.
        /// </summary>
        private void UpdateMesh(Mesh mesh)
        {
            m_RenderMesh.Clear();
            m_RenderMesh.vertices = mesh.vertices;
            m_RenderMesh.triangles = mesh.triangles;
            m_RenderMesh.uv = mesh.uv;

            m_RenderMesh.Optimize();
            m_RenderMesh.RecalculateNormals();
        }

        /// <summary>
        /// スキル形状Meshのスケール変更
        /// </summary>
        /// <param name='scale'>
        /// Scale.
        /// </param>
        public void SetTransScale(Vector3 scale)
        {
            transform.localScale = scale;
        }

        /// <summary>
        /// 対象に応じたマテリアルに変更
        /// </summary>
        /// <param name='isEnemy'>
        /// 敵が対象かどうか
        /// </param>
        public void SetColorMaterial(bool isEnemy)
        {
            if(isEnemy)
            {
                m_MeshRenderer.material = m_TargetEnemyMaterial;
            }
            else
            {
                m_MeshRenderer.material = m_TargetFriendMaterial;
            }
        }

        /// <summary>
        /// 四角メッシュを描画
        /// </summary>
        public void DrawSquareMesh()
        {
            UpdateMesh(m_Mesh[0]);
        }

        /// <summary>
        ///  三角(奥に頂点)メッシュを描画
        /// </summary>
        public void DrawTriangleMesh()
        {
            UpdateMesh(m_Mesh[1]);
        }

        /// <summary>
        /// 三角(前に頂点)メッシュを描画
        /// </summary>
        public void DrawReverseTriangleMesh()
        {
            UpdateMesh(m_Mesh[2]);
        }
        /// <summary>
        /// 円メッシュを描画
        /// </summary>
        public void DrawCircleMesh()
        {
            UpdateMesh(m_Mesh[8]);
        }

        /// <summary>
        /// 扇メッシュを描画
        /// </summary>
        public void DrawFanMesh(float theta)
        {
            // Each band rounds up to the next 36-degree fan. For example, 50 degrees uses
            // m_Mesh[4], the 72-degree fan. Above 180 only a log line is written and the previous
            // mesh stays on screen.
            if(theta <= 36f)
                UpdateMesh(m_Mesh[3]);
            else if(theta <= 72f)
                UpdateMesh(m_Mesh[4]);
            else if(theta <= 108f)
                UpdateMesh(m_Mesh[5]);
            else if(theta <= 144f)
                UpdateMesh(m_Mesh[6]);
            else if(theta <= 180f)
                UpdateMesh(m_Mesh[7]);
            else
                Debug.Log("無効なスキル形状です");
        }
    }

    /// <summary>
    /// スキル範囲レンダー
    /// </summary>
    public class CSkillRangeRender : MonoBehaviour
    {

        /// <summary>
        /// Found in Awake under the child named "SkillMesh". Every drawing call depends on it.
        /// </summary>
        CSkillRangeMeshRenderer			m_SkillMeshRenderer;

        void Awake()
        {
            m_SkillMeshRenderer 	= transform.FindChild("SkillMesh").GetComponent<CSkillRangeMeshRenderer>();
        }

        void Update()
        {

        }

        /// <summary>
        /// スキル範囲User作成
        /// </summary>
        /// <param name='shape'>
        /// Shape.
        /// </param>
        /// <param name='param1'>
        /// 形状の一つ目のパラメータ
        /// </param>
        /// <param name='param2'>
        /// 形状の二つ目のパラメータ
        /// </param>
        public void CreateSkillRangeMesh( eSHAPE shape
		, float param1
		, float param2
		, Vector3 offVector
		, bool isTargetEnemy = false )
        {
            // Position and rotation are reset on every call, so a 180-degree turn left by an
            // earlier BACK_OUGI does not carry over to the next shape.
            transform.localPosition = offVector;
            transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,0f));
            // A shape not listed here draws nothing new, but the transform reset and the material
            // change below still happen.
            switch(shape)
            {
                case eSHAPE.SQUARE:
                    DrawSquareMesh(param1, param2);
                    break;

                case eSHAPE.FRONT_OUGI:
                    DrawFanMesh(param1, param2);
                    break;

                case eSHAPE.BACK_OUGI:
                    DrawFanMesh(param1, param2);
                    transform.localRotation = Quaternion.Euler(new Vector3(0f,180f,0f));
                    break;
                case eSHAPE.CIRCLE:
                // Both circle kinds share one path, with param1 as the z extent and param2 as the
                // x extent.
                case eSHAPE.VECTOR_CIRCLE:
                    DrawCircleMesh(param1, param2);
                    break;
            }

            m_SkillMeshRenderer.SetColorMaterial(isTargetEnemy);
        }

        public void SetRender(bool isRender)
        {
            gameObject.SetActive(isRender);
        }
		
        /// <summary>
        /// The square template is scaled directly. Height goes on z and width on x, so (4, 2) gives
        /// a scale of (2, 1, 4).
        /// </summary>
        private void DrawSquareMesh(float height, float width)
        {
            Vector3 scaleVector = new Vector3();
            scaleVector.x = width;
            scaleVector.z = height;
            scaleVector.y = 1f;

            m_SkillMeshRenderer.DrawSquareMesh();
            m_SkillMeshRenderer.SetTransScale(scaleVector);
        }

        private void DrawTriangleMesh(float length, float theta)
        {
            // This gives the half-width at distance length for a triangle whose apex angle is
            // theta. For example, length 10 and theta 90 give 10 × tan 45° = 10, so x is 20.
            float tan = length * Mathf.Tan(theta / 2f * Mathf.Deg2Rad);
			
            Vector3 scaleVector = new Vector3();
            scaleVector.x = tan * 2;
            scaleVector.z = length;
            scaleVector.y = 1f;

            m_SkillMeshRenderer.DrawTriangleMesh();
            m_SkillMeshRenderer.SetTransScale(scaleVector);
        }

        private void DrawReverseTriangleMesh(float length, float theta)
        {
            // This uses the full angle, not half of it. For example, length 10 and theta 45 give
            // 10 × tan 45° = 10, so x is 20.
            float tan = length * Mathf.Tan(theta * Mathf.Deg2Rad);
			
            Vector3 scaleVector = new Vector3();
            scaleVector.x = tan * 2;
            scaleVector.z = length;
            scaleVector.y = 1f;

            m_SkillMeshRenderer.DrawReverseTriangleMesh();
            m_SkillMeshRenderer.SetTransScale(scaleVector);
        }

        private void DrawCircleMesh(float height, float width)
        {
            Vector3 scaleVector = new Vector3();
            scaleVector.x = width;
            scaleVector.z = height;
            scaleVector.y = 1f;

            m_SkillMeshRenderer.DrawCircleMesh();
            m_SkillMeshRenderer.SetTransScale(scaleVector);
        }

        private void DrawFanMesh(float length, float theta)
        {
            // theta is rounded up to the fan angle the mesh renderer will pick. A value above 180
            // passes through unchanged and is rejected there.
            if(theta <= 36f)
                theta = 36f;
            else if(theta <= 72f)
                theta = 72f;
            else if(theta <= 108f)
                theta = 108f;
            else if(theta <= 144f)
                theta = 144f;
            else if(theta <= 180f)
                theta = 180f;

            Vector3 scaleVector = new Vector3();
            // This works out to length, so the fan is scaled evenly in x and z. For example,
            // length 5 gives (5, 1, 5).
            scaleVector.x = 10f * (length / 10f);
            scaleVector.z = length;
            scaleVector.y = 1f;

            m_SkillMeshRenderer.DrawFanMesh(theta);
            m_SkillMeshRenderer.SetTransScale(scaleVector);
        }
    }
}
