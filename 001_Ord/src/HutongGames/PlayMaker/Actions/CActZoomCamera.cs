/*
 * PlayMaker action that moves the camera zoom to m_zoom over m_time, clamped to the view
 * controller's distance range, then finishes without waiting.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("カメラズーム")]
    public class CActZoomCamera : CActBase
    {
        [RangeAttribute(100.0f, 500.0f)]
        public float m_zoom;

        public float m_time = 0.0f;

        public override void Reset()
        {
            m_zoom = 300.0f;
            m_time = 0f;
        }

        public override void OnEnter()
        {
            // The clamp writes back into m_zoom, so the stored value stays clamped for later
            // entries; for example, 500 with a maximum of 400 becomes 400.
            if ( m_zoom < Ord.Client.Menu.CMenuMan.Instance.ViewController.GetCameraDistanceMin() )
            {
                m_zoom = Ord.Client.Menu.CMenuMan.Instance.ViewController.GetCameraDistanceMin();
            }
            else if ( m_zoom > Ord.Client.Menu.CMenuMan.Instance.ViewController.GetCameraDistanceMax() )
            {
                m_zoom = Ord.Client.Menu.CMenuMan.Instance.ViewController.GetCameraDistanceMax();
            }

            Ord.Client.Menu.CMenuMan.Instance.ViewController.MoveCameraZoom( m_zoom, m_time );

            Finish();
        }
    }
}
