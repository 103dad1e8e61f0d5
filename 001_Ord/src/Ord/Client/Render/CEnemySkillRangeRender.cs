/*
 * Draws the ground marker for an enemy skill's reach by picking a sprite on the child
 * "RangeSprite" and stretching it to the requested size. CreateSkillRangeMesh first resets the
 * sprite's offset and its Y/Z turn, and then sends the shape to one draw method. Each draw method
 * sets the sprite name and its scale together. A call fully replaces the previous marker, apart
 * from the X tilt, which carries over.
 */
using UnityEngine;
using Ord.Common.Enum;

namespace Ord.Client.Render
{
    public class CEnemySkillRangeRender : MonoBehaviour
    {

        /// <summary>
        /// Found in Awake under the child named "RangeSprite"; every draw method writes to it, so
        /// Awake must have run before CreateSkillRangeMesh.
        /// </summary>
        private tk2dSprite m_Sprite;

        void Awake()
        {
            m_Sprite = this.transform.FindChild("RangeSprite").GetComponent<tk2dSprite>();
        }

        public void CreateSkillRangeMesh(eSHAPE shape, float param1, float param2, Vector3 offVector)
        {
            // offVector is local to this object, so the marker is shifted relative to the enemy
            // that owns it.
            m_Sprite.transform.localPosition = offVector;
            // Keeps the existing X tilt (the sprite lying on the ground) and clears Y and Z, so a
            // BACK_OUGI turn from an earlier call does not carry over.
            m_Sprite.transform.localRotation = Quaternion.Euler(new Vector3(m_Sprite.transform.localRotation.eulerAngles.x, 0, 0));

            switch (shape)
            {
                case eSHAPE.SQUARE:
                    // param1 is the height and param2 the width; DrawSquareMesh puts param1 on
                    // scale.y and param2 on scale.x.
                    DrawSquareMesh(param1, param2);
                    break;

                case eSHAPE.ELLIPSE:
                // The ellipse is drawn with the circle sprite; the triangle draw methods are not
                // called from here.
                case eSHAPE.CIRCLE:
                    // For both shapes, param1 becomes scale.y and param2 becomes scale.x; equal
                    // values give a round circle.
                    DrawCircleMesh(param1, param2);
                    break;

                case eSHAPE.FRONT_OUGI:
                    // param1 is the fan's length and param2 its opening angle in degrees.
                    DrawFanMesh(param1, param2);
                    break;

                // Turns the fan sprite 180 degrees on Y, keeping its X tilt; the Y turn is cleared
                // at the start of each call, so a later shape on the same object is not turned.
                case eSHAPE.BACK_OUGI:
                    DrawFanMesh(param1, param2);
                    m_Sprite.transform.localRotation = Quaternion.Euler(new Vector3(m_Sprite.transform.localRotation.eulerAngles.x, 180, 0));
                    break;
                default:
                    // Any other shape leaves the sprite name and scale from the previous call
                    // unchanged, with only the offset and rotation reset.
                    break;
            }
        }

        // 四角形
        // Parameter1 :高さ
        // Parameter2 :幅
        private void DrawSquareMesh(float height, float width)
        {
            Vector3 set;
            set.x = width;
            set.y = height;
            set.z = 1.0f;

            m_Sprite.SetSprite("Enemy_SkillRange_Square");
            m_Sprite.scale = set;
        }

        // 三角形
        // Parameter1 :長さ
        // Parameter2 :Θ
        private void DrawTriangleMesh(float length, float theta)
        {
            // Half-width of an isosceles triangle with apex angle theta; for example, length 10
            // and theta 90 give tan(45°) = 1, so width = 10 and scale.x = 20.
            float width = length * Mathf.Tan((theta / 2) * Mathf.Deg2Rad);

            Vector3 set;
            set.x = width * 2f;
            set.y = length;
            set.z = 1;

            m_Sprite.SetSprite("Enemy_SkillRange_Triangle");
            m_Sprite.scale = set;
        }

        // 三角形（さかさま）
        // Parameter1 :長さ
        // Parameter2 :Θ
        private void DrawReverseTriangleMesh(float length, float theta)
        {
            // Unlike DrawTriangleMesh, this uses the whole theta rather than theta/2; length 10
            // and theta 45 give width 10 and scale.x 20.
            float width = length * Mathf.Tan((theta) * Mathf.Deg2Rad);

            Vector3 set;
            set.x = width * 2f;
            set.y = length;
            set.z = 1;

            m_Sprite.SetSprite("Enemy_SkillRange_Triangle");
            m_Sprite.scale = set;
        }

        // 円形
        // Parameter1 :高さ
        // Parameter2 :幅
        private void DrawCircleMesh(float height, float width)
        {
            Vector3 set;
            set.x = width;
            set.y = height;
            set.z = 1.0f;

            m_Sprite.SetSprite("Enemy_SkillRange_Circle");
            m_Sprite.scale = set;
        }

        //扇形
        // Parameter1 :長さ
        // Parameter2 :Θ
        private void DrawFanMesh(float length, float theta)
        {
            // Rounds the angle up to the next multiple of 36 up to 180, so there is a matching fan
            // sprite; for example, 50 becomes 72 and 0 or a negative value becomes 36.
            if (theta <= 36) { theta = 36; } 
            else if (theta <= 72) { theta = 72; } 
            else if (theta <= 108) { theta = 108; } 
            else if (theta <= 144) { theta = 144; } 
            else if (theta <= 180) { theta = 180; }
            
            if (theta <= 36) {
                m_Sprite.SetSprite("Enemy_SkillRange_Fan36");
            } else if (theta <= 72) {
                m_Sprite.SetSprite("Enemy_SkillRange_Fan72");
            } else if (theta <= 108) {
                m_Sprite.SetSprite("Enemy_SkillRange_Fan108");
            } else if (theta <= 144) {
                m_Sprite.SetSprite("Enemy_SkillRange_Fan144");
            } else if (theta <= 180) {
                m_Sprite.SetSprite("Enemy_SkillRange_Fan180");
            } else {
                Debug.Log("無効なスキル形状です");
            }

            Vector3 set;
            // 10 * (length / 10) equals length, so the fan is scaled evenly: length 8 gives scale
            // (8, 8, 1). The sprite's drawn shape sets the angle.
            set.x = 10f * (length / 10.0f);
            set.y = length;
            set.z = 1;
            m_Sprite.scale = set;
        }


    }
}
