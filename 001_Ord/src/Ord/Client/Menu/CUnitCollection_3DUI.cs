/*
 * Manages location markers on the unit collection screen. Each method walks every country value
 * from THE_ETAL to YAMATOJIMA and finds the child of Locations named after that value.
 * InitializeLocationIcon clears each marker's unseen flag, new badge and decoration.
 * EraLocationCheck shows only markers whose Age equals the chosen era. newLocationCheck raises the
 * new badge where any listed unit is missing from the saved Viewed list. Each method finds
 * Locations on first use and caches it.
 */
using UnityEngine;
using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Sound;


namespace Ord.Client.Menu
{
    public class CUnitCollection_3DUI : MonoBehaviour
    {
        /// <summary>
        /// Cached Locations object, filled by whichever public method runs first.
        /// </summary>
        GameObject m_gLocations;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void InitializeLocationIcon()
        {
            if (m_gLocations == null)
            {
                m_gLocations = transform.FindChild("Locations").gameObject;
            }

            // The upper bound is YAMATOJIMA + 1, so the last country is included. Every integer
            // between the two enum values is visited and converted to its name.
            for (int i = (int)Ord.Common.Enum.eCOUNTRY.THE_ETAL; i < (int)Ord.Common.Enum.eCOUNTRY.YAMATOJIMA+1; ++i)
            {
                string lacationName = ((Ord.Common.Enum.eCOUNTRY)i).ToString();
                Transform tLocation = m_gLocations.transform.FindChild(lacationName);
                // A marker missing from Locations is logged and skipped.
                if (tLocation == null)
                {
                    CLogMan.Log("ロケーション見つからない:" + lacationName);
                    continue;
                }

                CCollectionUnitLocation locationData = tLocation.GetComponent<CCollectionUnitLocation>();
                locationData.no_viewed = false;
                locationData.transform.FindChild("new").gameObject.SetActive(false);

                locationData.ViewDecorate(false);
            }

        }

        public void BuildLocationsIcon()
        {
        }

        public void EraLocationCheck(eAGE era)
        {
            if (m_gLocations == null)
            {
                m_gLocations = transform.FindChild("Locations").gameObject;
            }

            for (int i = (int)Ord.Common.Enum.eCOUNTRY.THE_ETAL; i < (int)Ord.Common.Enum.eCOUNTRY.YAMATOJIMA + 1; ++i)
            {
                string lacationName = ((Ord.Common.Enum.eCOUNTRY)i).ToString();
                // Only visibility changes here; badges and flags stay as the other methods left
                // them.
                if (m_gLocations.transform.FindChild(lacationName).GetComponent<CCollectionUnitLocation>().Age == era)
                {
                    m_gLocations.transform.FindChild(lacationName).gameObject.SetActive(true);
                }
                else
                {
                    m_gLocations.transform.FindChild(lacationName).gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// ユニットコレクションに新規のユニットが格納される。
        /// </summary>
        public void newLocationCheck()
        {
            if (m_gLocations == null)
            {
                m_gLocations = transform.FindChild("Locations").gameObject;
            }

            for (int i = (int)Ord.Common.Enum.eCOUNTRY.THE_ETAL; i < (int)Ord.Common.Enum.eCOUNTRY.YAMATOJIMA + 1; ++i)
            {
                string lacationName = ((Ord.Common.Enum.eCOUNTRY)i).ToString();
                Transform tLocation = m_gLocations.transform.FindChild(lacationName);
                CCollectionUnitLocation locationData = tLocation.GetComponent<CCollectionUnitLocation>();

                // The flag is reset before scanning so it reflects only the current save data; a
                // single unviewed unit is enough to raise it.
                locationData.no_viewed = false;
                foreach (int unitid in locationData.UnitIDList)
                {
                    
                    if (CLocalSaveData.m_SaveData.CollectionUnit.Viewed.Contains(unitid) == false)
                    {
                        locationData.no_viewed = true;
                    }
                }
                // The badge is set both ways, so a location whose units have all been viewed loses
                // its badge.
                if (locationData.no_viewed == true)
                {
                    locationData.transform.FindChild("new").gameObject.SetActive(true);
                }
                else
                {
                    locationData.transform.FindChild("new").gameObject.SetActive(false);
                }
            }
        }

    }

}
