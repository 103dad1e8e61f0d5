/*
 * Shows now/objective as a bar. setData stores both counts and derives a ratio capped at 1.
 * ProgressBarCheck then scales and shifts the Progress child and writes the "now/objective" label.
 */
using UnityEngine;

public class CProgressBar : MonoBehaviour
{
    public int maxWidth;

    public float Progress;

    public int now;

    public int objective;

    public void setData(int n, int o)
    {
        now = n;
        objective = o;
        // With objective 0 the ratio is not recomputed, so the bar keeps its previous Progress.
        if(objective!=0)
        {
            Progress = (float)now / (float)objective;
            if (Progress > 1)
            {
                Progress = 1.0F;
            }
        }
        ProgressBarCheck();
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ProgressBarCheck()
    {
        transform.FindChild("Progress").localScale = new Vector3(Progress, 1.0F, 1.0F);

        float y = this.transform.FindChild("Progress").localPosition.y;
        // This shifts the bar left by half of its missing width: Progress 0.5 with maxWidth 200
        // gives x = 200 * -0.5 * 0.5 = -50.
        transform.FindChild("Progress").localPosition = new Vector3(maxWidth * (Progress - 1.0F) * 0.5F, y, 0);

        transform.FindChild("Label").GetComponent<UILabel>().text = now.ToString() + "/" + objective.ToString();
    }
}
