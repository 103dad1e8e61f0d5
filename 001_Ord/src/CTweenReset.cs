/*
 * Each time this object is enabled, it rewinds the tween components chosen by the inspector flags
 * on the same GameObject, so an object that is hidden and shown again replays its tweens from
 * their starting values.
 */
using UnityEngine;

public class CTweenReset : MonoBehaviour
{
    //=================================================
    // public
    //=================================================
    public bool ResetAlpha;	public bool ResetPos;
    public bool ResetHeight; public bool ResetWidth;
    public bool ResetScale; public bool ResetColor;

    //=================================================
    // private
    //=================================================
    private void OnEnable()
    {
        // Each flag requires the matching tween component on this same GameObject, because the
        // result of GetComponent is used without a null check. Flags left false skip their lookup
        // entirely.
        if (ResetAlpha)
        {
            GetComponent<TweenAlpha>().ResetToBeginning();
        }
        if (ResetPos)
        {
            GetComponent<TweenPosition>().ResetToBeginning();
        }
        if (ResetHeight)
        {
            GetComponent<TweenHeight>().ResetToBeginning();
        }
        if (ResetWidth)
        {
            GetComponent<TweenWidth>().ResetToBeginning();
        }
        if (ResetScale)
        {
            GetComponent<TweenScale>().ResetToBeginning();
        }
        if (ResetColor)
        {
            GetComponent<TweenColor>().ResetToBeginning();
        }
    }

    private void Update()
    {

    }
}
