/*
 * Grays out a tree of NGUI widgets and restores it. The first write to isGrayout collects every
 * UIWidget under this object, inactive ones included, and records each one's current color. Later
 * writes set all of them to GrayColor or back to the recorded colors. When a UIButton is present,
 * its disabledColor becomes the gray, and its defaultColor is kept in step for the root widget.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ord.Client.Render.UI
{
    public class CNGUIGrayOutSwitcher : MonoBehaviour
    {
        [SerializeField]
        private Color GrayColor = Color.gray;

        /// <summary> グレー化するかの設定. </summary>
        public bool isGrayout
        {
            // Colors are recorded at the first write, so any color set before then counts as the
            // default, and widgets added afterwards are never changed.
            set
            {
                // 未登録ならば回収.
                if (m_Widgets == null)
                {
                    m_Widgets = new List<UIWidget>();

                    m_dicDefaultColor = new Dictionary<UIWidget, Color>();

                    var list = GetComponentsInChildren<UIWidget>(true);
                    foreach (var widget in list)
                    {
                        m_Widgets.Add(widget);
                    }

                    foreach (var widget in m_Widgets)
                    {
                        m_dicDefaultColor.Add(widget, widget.color);
                    }

                    m_bUIbuttonMode = GetComponent<UIButton>() != null ? true : false;
                    if (m_bUIbuttonMode)
                    {
                        // Replaces the serialized GrayColor with the button's disabledColor.
                        GrayColor = GetComponent<UIButton>().disabledColor;
                    }
                }

                if (value)
                {
                    foreach (var widget in m_Widgets)
                    {
                        widget.color = GrayColor;

                        if (m_bUIbuttonMode && widget == GetComponent<UIWidget>())
                        {
                            // Keeps the button's defaultColor gray as well, so the root widget
                            // stays gray when the button applies its default color again.
                            GetComponent<UIButton>().defaultColor = GrayColor;
                        }
                    }
                }
                else
                {
                    foreach (var widget in m_Widgets)
                    {
                        // Every widget in m_Widgets has an entry here, because both collections
                        // are filled from the same component list.
                        widget.color = m_dicDefaultColor[widget];

                        if (m_bUIbuttonMode && widget == GetComponent<UIWidget>())
                        {
                            GetComponent<UIButton>().defaultColor = m_dicDefaultColor[widget];
                        }
                    }
                }
            }
        }

        /// <summary> グレー化するUIWidget情報. </summary>
        private List<UIWidget> m_Widgets = null;
        /// <summary>
        /// Colors captured at the first isGrayout write, keyed by widget and used when restoring.
        /// </summary>
        private Dictionary<UIWidget, Color> m_dicDefaultColor = null;
        private bool m_bUIbuttonMode = false;    // UIButtonの場合、OnDisable内でdefaultColorが元に戻される為それ用の専用処理.
    }
}
