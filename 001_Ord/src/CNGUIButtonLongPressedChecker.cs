/*
 * Detects a long press on a UI object and repeatedly or once invokes a callback. SetCallBack must
 * run first: while no callback is set, OnPress returns early, so the press timer never starts.
 * OnPress starts and stops the timer, and Update adds frame time while pressed and fires the
 * callback once the threshold is reached. OnDragStart and OnDisable cancel a press in progress.
 */
using UnityEngine;
using System;

public class CNGUIButtonLongPressedChecker : MonoBehaviour
{
    private bool m_bPressed = false;
    private System.Action m_callBackLongPress = null;
    private float m_fPressTime = 0.0f;
    private float m_fLongJudgeTime = 0.0f;
    private bool m_bOnceTime = false;
    private bool m_bCallStop = false;
    private bool m_bDragIgnore = false;

    void OnDisable()
    {
        m_bPressed = false;
        m_bCallStop = false;
        m_fPressTime = 0.0f;
    }

    void Update()
    {
        if (m_bPressed)
        {
            m_fPressTime += Time.deltaTime;
            // Once the threshold passes, this condition stays true on every later frame, so
            // without the once flag the callback runs each frame. For example, with fDuration 1.0
            // at 60 fps, it fires on roughly every frame from the 60th onward.
            if ((m_fPressTime >= m_fLongJudgeTime) && !m_bCallStop)
            {
                m_callBackLongPress();
                if (m_bOnceTime)
                {
                    // This latch holds until the next press, because only OnPress(true) and the
                    // cancel paths clear it.
                    m_bCallStop = true;
                }
            }
        }
    }


    public void SetCallBack(System.Action callback, bool bCallBackOnceTime, float fDuration = 1.0f, bool bDragIgnore = false)
    {
        m_callBackLongPress = callback;
        m_fLongJudgeTime = fDuration;
        m_bOnceTime = bCallBackOnceTime;
        m_bDragIgnore = bDragIgnore;
    }

    /** ドラッグを検出できる範囲から離れた */
    void OnDragStart()
    {
        // With drag ignored, dragging away keeps the timer running, so the long press can still
        // fire mid-drag.
        if (m_bDragIgnore)
        {
            return;
        }
        m_bPressed = false;
        m_bCallStop = false;
        m_fPressTime = 0.0f;
    }

    void OnPress(bool isPressed)
    {
        if (m_callBackLongPress == null)
        {
            return;
        }

        if (isPressed)
        {
            m_bPressed = true;
            m_fPressTime = 0.0f;
            m_bCallStop = false;
        }
        else
        {
            // Release leaves m_bCallStop set, but that does no harm because the next press clears
            // it before timing restarts.
            m_bPressed = false;
            m_fPressTime = 0.0f;
        }
    }
}
