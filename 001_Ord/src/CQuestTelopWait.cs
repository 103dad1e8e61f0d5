/*
 * Shows the telop's child objects when it is enabled. If Wait is set, it first hides every child
 * and then shows them all together after WaitTime seconds, using the CoWait coroutine. TelopDisp
 * only activates the object, and that runs OnEnable.
 */
using UnityEngine;
using System.Collections;

public class CQuestTelopWait : MonoBehaviour {

    public float WaitTime;
    public bool Wait;

    private void OnEnable()
    {
        // The children are hidden before the coroutine starts, so none of them is visible during
        // the delay.
        if (Wait)
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }

            StartCoroutine(CoWait());
        }
        else
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    public void TelopDisp() {
        gameObject.SetActive(true);
    }

    private IEnumerator CoWait()
    {
        yield return new WaitForSeconds(WaitTime);

        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
