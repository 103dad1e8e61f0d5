/*
 * Shows an illustration on a child named base: the texture comes from the asset bundle manager, a
 * mask material is applied, and the child is shifted vertically to match that mask.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ord.Client.Menu
{
    public class CCrafttreeSelectObj : MonoBehaviour
    {
        static Dictionary<string, int> maskDict;

        public void SettingTexture(string sButtonName, Material matMask)
        {
            UITexture baseTex = transform.FindChild("base").GetComponent<UITexture>();
            // GetTex is passed as a callback that also assigns this same child's texture when it
            // runs.
            baseTex.mainTexture = CAssetBundleManager.Instance.DownloadAndGetAsset(sButtonName, sButtonName, GetTex, 100, true) as Texture2D;

            baseTex.material = matMask;

            // Offsets pair with mask names, e.g. CenterTop moves the child to y = -100; an
            // unlisted name leaves its position unchanged.
            switch(matMask.name)
            {
                case "IllustMask_Craft_Top":
                    baseTex.transform.localPosition = new Vector3(0, -200, 0);
                    break;
                case "IllustMask_Craft_Center":
                    baseTex.transform.localPosition = Vector3.zero;
                    break;
                case "IllustMask_Craft_Bottom":
                    baseTex.transform.localPosition = new Vector3(0, 200, 0);
                    break;
                case "IllustMask_Craft_CenterBottom":
                    baseTex.transform.localPosition = new Vector3(0, 100, 0);
                    break;
                case "IllustMask_Craft_CenterTop":
                    baseTex.transform.localPosition = new Vector3(0, -100, 0);
                    break;
            }
        }

        public void GetTex(Object obj)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // callback arriving after destruction does nothing.
            if (this == null)
            {
                return;
            }
            if (transform == null)
            {
                return;
            }

            UITexture baseTex = transform.FindChild("base").GetComponent<UITexture>();
            baseTex.mainTexture = obj as Texture2D; 
        }
    }
}
