/*
 * Scrolls a texture on one material of this object's renderer by moving its main texture offset
 * each frame at a per-axis speed. The material is the first whose name starts with MaterialName,
 * or else the renderer's material, and Update fetches it again when its name no longer matches the
 * stored one.
 */
using System;
using UnityEngine;

namespace Ord.Client {
    public class ModelUvScroll : MonoBehaviour {
        public float scrollSpeed_x = 2.5f;  // スクロールの速さ
        public float scrollSpeed_y = 0.5f;  // スクロールの速さ
        public string MaterialName = null;

        private Vector2 m_offset;
        private Material m_mtl;
        private string NowMaterialName;
        // Use this for initialization
        void Awake() {
            GetMaterial();
        }

        /// <summary>
        /// モデルからマテリアルを取得する。
        /// </summary>
        private void GetMaterial() {
            if(MaterialName != null) {
                for(int i=0; i<this.GetComponent<Renderer>().materials.Length; ++i) {
                    if(this.GetComponent<Renderer>().materials[i].name.StartsWith(MaterialName, StringComparison.Ordinal)) {
                        m_mtl = this.GetComponent<Renderer>().materials[i];
                        break;
                    }
                }
            }

            // Fallback when no name was given or none matched; only this path records the name
            // Update compares against.
            if(m_mtl==null) {
                m_mtl = this.GetComponent<Renderer>().material;
                NowMaterialName = m_mtl.name;
            }
        }

        private void Update() {
            // マテリアルが生成されていた場合、再取得する。
            if(NowMaterialName!=m_mtl.name) {
                GetMaterial();
            }

            m_offset.x += Time.deltaTime*scrollSpeed_x;
            m_offset.y += Time.deltaTime*scrollSpeed_y;
            m_mtl.mainTextureOffset = m_offset;
            // Keep only the fractional part, after the material got the full value: x at 0.9 plus
            // 0.1 seconds times 2.5 sets 1.15, then stores 0.15.
            m_offset.x -= Mathf.Floor(m_offset.x);
            m_offset.y -= Mathf.Floor(m_offset.y);
        }
    }
}
