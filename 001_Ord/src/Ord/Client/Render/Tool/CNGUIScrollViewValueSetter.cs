/*
 * At Start, copies the scroll momentum and drag effect from the shared CControllParam settings
 * into the UIScrollView on this object, and turns off smooth drag start.
 */
using UnityEngine;

namespace Ord.Client.Render.Tool
{
    public class CNGUIScrollViewValueSetter : MonoBehaviour
    {
        ///------------------------------
        /// ビューワー用
        //------------------------------
        UIScrollView m_ScrollView;

        void Awake()
        {
            // Fetched in Awake so that Start can rely on it; a UIScrollView must be on the same
            // object.
            m_ScrollView = GetComponent<UIScrollView>();
        }

        void Start()
        {
            m_ScrollView.momentumAmount = CControllParam.Instance.ScrollView.ScrollSpeed;
            m_ScrollView.dragEffect = CControllParam.Instance.ScrollView.DragType;

            // 【臨時対応】『ドラッグ開始時から移動検出』
            m_ScrollView.smoothDragStart = false;
        }

        void Update()
        {

        }
    }
}
