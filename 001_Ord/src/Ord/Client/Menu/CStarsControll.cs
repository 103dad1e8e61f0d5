/*
 * Shows a star rating using five child rows named 1 to 5. Only the row at index max - 1 is
 * enabled; its icons are white up to now and black beyond. Update redraws every frame, so other
 * code only sets max and now.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
    public class CStarsControll : MonoBehaviour
    {
        // Use this for initialization

        private Transform[] Stars;
        public int max = 5;
        public int now = 3;
        void Start()
        {
            // SetTransform relies on these five references, which are found once in Start.
            Stars = new Transform[5];
            Stars[0] = transform.FindChild("1");
            Stars[1] = transform.FindChild("2");

            Stars[2] = transform.FindChild("3");

            Stars[3] = transform.FindChild("4");

            Stars[4] = transform.FindChild("5");
        }

        // Update is called once per frame
        void Update()
        {
            SetTransform();
        }

        public void SetTransform()
        {
            for (int i = 0; i < 5; ++i)
            {
                // For example, max 4 and now 2 enable only row 4, with Icon 1 and Icon 2 white and
                // Icon 3 and Icon 4 black. A max outside 1 to 5 leaves every row hidden.
                if (i == max - 1)
                {
                    Stars[i].gameObject.SetActive(true);
                    for (int j = 1; j <= max; ++j)
                    {
                        if (j <= now)
                        {
                            Stars[i].transform.FindChild("Icon "+j.ToString()).GetComponent<UISprite>().color = new Color(1, 1 ,1);
                        }
                        else
                        {
                            Stars[i].transform.FindChild("Icon "+j.ToString()).GetComponent<UISprite>().color = new Color(0, 0, 0);
                        }
                    }
                }
                else
                {
                    Stars[i].gameObject.SetActive(false);
                }
            }
        }
    }

}
