/*
 * Each time the object is enabled it replays every child UITweener (inactive ones included) from
 * the start, fires the optional Animator trigger, and starts the SetFalse timer, which deactivates
 * the object after m_FalseTime seconds. RePlay cancels the pending timer and runs the same
 * sequence, so the countdown restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CAutoActiveController : MonoBehaviour
{
    public float m_FalseTime;
    public Animator m_Animator;
    public string m_TriggerName;

    private TweenPosition[] m_TweenPos;
    private TweenTransform[] m_TweenTrans;
    private TweenColor[] m_TweenCol;
    private TweenScale[] m_TweenScale;

    private UITweener[] m_Tweener; 

    void OnEnable()
    {
        if (gameObject.activeInHierarchy)
        {
            m_Tweener = GetComponentsInChildren<UITweener>(true);

            int i = 0;
            for (i = 0; i < m_Tweener.Length; i++)
            {
                m_Tweener[i].ResetToBeginning();
                m_Tweener[i].PlayForward();
            }

            if (m_Animator != null && m_TriggerName != string.Empty)
            {
                m_Animator.SetTrigger(m_TriggerName);
            }

            StartCoroutine("SetFalse");
        }
    }

    void OnDisable()
    {
        StopCoroutine("SetFalse");
        // Clearing the object's own active flag here means that if a parent deactivation disabled
        // it, re-enabling the parent will not show it again.
        gameObject.SetActive(false);
    }

    private IEnumerator SetFalse()
    {
        yield return new WaitForSeconds(m_FalseTime);
        gameObject.SetActive(false);
    }

    public void RePlay()
    {
        StopCoroutine("SetFalse");
        OnEnable();
    }
}
