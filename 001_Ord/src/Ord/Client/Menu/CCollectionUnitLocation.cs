/*
 * Drives one location button on the unit collection map. ButtonFunction passes this location's
 * name, its achievement text and its country to the collection screen, sets the background sprite,
 * then makes the table build its content from this object. ViewIcon shows how many units are
 * collected against maxNum, decorates the button when they match, and toggles the new marker.
 */
using Ord.Common.Enum;
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Menu
{
    public class CCollectionUnitLocation : MonoBehaviour
    {
        public eAGE Age;
        public string LocationName;
        public int LocationID = -1;
        public eCOUNTRY Country;

        /// <summary>
        /// Set from outside and applied by ViewIcon to the "new" marker.
        /// </summary>
        public bool no_viewed;
        public List<int> UnitIDList;
        public CCollectionUnitTable table;

        private int nowNum;
        public int maxNum;

        public void onEnable()
        {
        }


        /// <summary>
        /// Stops quietly if the UnitCollection part or its component cannot be found.
        /// </summary>
        public void ButtonFunction()
        {
            GameObject collectionGO = CMenuMan.Instance.GetGUIParts("MenuPanel/UnitCollection");
            CCollectionUnit collection = null;

            if (collectionGO != null)
            {
                collection = CMenuMan.Instance.GetGUIParts("MenuPanel/UnitCollection").GetComponent<CCollectionUnit>();
            }

            if (collection != null)
            {
                collection.SetSelectedLocationName(LocationName);
                collection.StoreLocationAchieve(transform.FindChild("achievelabel").GetComponent<UILabel>().text);
                // Overwritten from Country on every press, so any value set in the inspector is
                // replaced by the country's enum number before OpenLocation.
                LocationID = (int)Country;
                collection.OpenLocation(LocationID);

                // The background sprite name is the country enum's name, so a sprite must exist
                // for each country.
                collection.transform.FindChild("UI_CollectionUnit/BGPanel/Picture").GetComponent<UISprite>().spriteName = Country.ToString();

                table.SetLocationData(this);
                table.CreateStone_Location();
            }

        }

        public void ViewDecorate(bool decorate)
        {
            if (decorate)
            {
                transform.FindChild("decorate").gameObject.SetActive(true);
                transform.FindChild("namebase").gameObject.SetActive(false);
            }
            else
            {
                transform.FindChild("decorate").gameObject.SetActive(false);
                transform.FindChild("namebase").gameObject.SetActive(true);

            }
        }

        public void ViewIcon()
        {
            // For example, 3 collected out of 5 shows "3/5" with the plain name base, and 5 out of
            // 5 shows the decoration instead.
            nowNum = UnitIDList.Count;
            transform.FindChild("achievelabel").GetComponent<UILabel>().text = nowNum.ToString() + "/" + maxNum.ToString();

            if ((nowNum == maxNum))
            {
                ViewDecorate(true);
            }
            else
            {
                ViewDecorate(false);
            }
            ViewNewIcon(no_viewed);
        }

        private void ViewNewIcon(bool bView)
        {
            transform.FindChild("new").gameObject.SetActive(bView);
        }

    }
}
