/*
 * Estimates how many lines a UILabel's text takes and sets the label height to that many lines.
 * ResizeHeight must be called again whenever the text changes.
 */
using UnityEngine;

public class CUILabelHeightFitter : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	     
	}

    public void ResizeHeight()
    {
        UILabel myLabel = GetComponent<UILabel>();

        //文字列の行数を数える
        int line = 1;
        int now = 0;
        //Labelの幅から、一行に入る文字数を割り出す。(半角のみの時にしか正確にはならないが)
        int max = myLabel.width / (myLabel.fontSize + myLabel.spacingX);
        string text = myLabel.text;
        for (int i = 0; i < text.Length; ++i)
        {
            if (text[i] == '\n')
            {
                now = 0;
                ++line;
            }
            else
            {
                ++now;
                // A line is full once it reaches max characters. For example, width 300, fontSize
                // 28 and spacingX 2 give max 10, so 25 characters without newlines give 3 lines.
                if (now >= max)
                {
                    now = 0;
                    ++line;
                }
            }
        }
        //サイズを更新
        myLabel.height = (myLabel.fontSize + myLabel.spacingY) * line;
    }
}
