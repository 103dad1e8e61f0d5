/*
 * Shows one of several numbered child variants of a supply object, chosen by how often the gimmick
 * has been occupied, and recolours every variant by team. Awake collects children named after the
 * object with a two-digit suffix into a sorted dictionary keyed from 0, then runs ResetData.
 * PlayRefleshAction maps the shared table's m_OccupationCount onto a variant through the
 * thresholds in m_SupplyChangeCount and activates that child. PlayCompleteOccupationAction hides
 * every variant. SetGimmickObjectMaterial builds a per-team set of materials and pushes it into
 * each variant through ChangeMaterial.
 */
namespace Ord.Client.Render
{
    using System.Collections.Generic;
    using Ord.Common;
    using UnityEngine;

    public class CCrystalGimmickObject : CSupplyGimmickObjectBase
    {
        /// <summary>
        /// These three are reassigned by each ChangeMaterial call, so after a recolour they refer
        /// to the meshes of the last variant processed.
        /// </summary>
        private SkinnedMeshRenderer m_MainObjectMesh;
        private SkinnedMeshRenderer m_ShineMesh;
        private SkinnedMeshRenderer m_Shine2Mesh;
        
        #region Serialize
        [SerializeField]
        private SkinnedMeshRenderer m_PedestalMesh;

        [SerializeField]
        private Material m_WestColorMaterial;
        [SerializeField]
        private Material m_EastColorMaterial;
        [SerializeField]
        private Material m_NeutralColorMaterial;

        [SerializeField]
        private Material m_WestColor2Material;
        [SerializeField]
        private Material m_EastColor2Material;
        [SerializeField]
        private Material m_NeutralColor2Material;

        [SerializeField]
        private Material m_WestShineColorMaterial;
        [SerializeField]
        private Material m_EastShineColorMaterial;
        [SerializeField]
        private Material m_NeutralShineColorMaterial;

        [SerializeField]
        private Material m_WestShine2ColorMaterial;
        [SerializeField]
        private Material m_EastShine2ColorMaterial;
        [SerializeField]
        private Material m_NeutralShine2ColorMaterial;

        /// <summary>
        /// Occupation-count thresholds, read in order. The first entry greater than or equal to the
        /// count selects that variant index, and counts above the last entry use the last index.
        /// </summary>
        [SerializeField]
        private int[] m_SupplyChangeCount;
        #endregion

        /// <summary>
        /// Key 0 corresponds to suffix _01, key 1 to _02, and so on. SortedDictionary keeps the
        /// Values enumeration in that order.
        /// </summary>
        private SortedDictionary<int, GameObject> m_dicMainSupplyObject;
        private int m_NowUseObjectNo;

        private void Awake()
        {
            this.m_dicMainSupplyObject = new SortedDictionary<int, GameObject>();
            // Only suffixes up to the number of direct children are searched. For example, three
            // children means _01 to _03 are looked for, and a missing name leaves its key out of
            // the dictionary.
            for (int i = 0; i < base.transform.childCount; i++)
            {
                // For an object named Obj and i = 0, the looked-up child is "Obj_01".
                GameObject childObject = (base.transform.FindChild(string.Format(base.gameObject.name + "_{0:D2}", i + 1)) != null) ? base.transform.FindChild(string.Format(base.gameObject.name + "_{0:D2}", i + 1)).gameObject : null;
                if (childObject != null)
                {
                    this.m_dicMainSupplyObject.Add(i, childObject);
                }
            }
            this.m_NowUseObjectNo = 0;
            // m_NowUseObjectNo is set to 0 first because ResetData indexes the dictionary with it,
            // so key 0 has to exist at this point.
            this.ResetData();
        }

        private void ChangeMaterial(GameObject changeObject, Material[] objMate, Material shine1Mate, Material shine2Mate, Material padestalMate)
        {
            // The main body mesh is a child named exactly like this object. Its materials array is
            // replaced as a whole with objMate.
            this.m_MainObjectMesh = changeObject.transform.FindChild(base.gameObject.name).GetComponent<SkinnedMeshRenderer>();
            this.m_MainObjectMesh.materials = objMate;
            if (changeObject.transform.FindChild(base.gameObject.name + "_Shine01") != null)
            {
                this.m_ShineMesh = changeObject.transform.FindChild(base.gameObject.name + "_Shine01").GetComponent<SkinnedMeshRenderer>();
                this.m_ShineMesh.sharedMaterial = shine1Mate;
            }
            // The _Energy01 and _Energy02 children both receive shine2Mate. Whichever exists last
            // is kept in m_Shine2Mesh.
            if (changeObject.transform.FindChild(base.gameObject.name + "_Energy01") != null)
            {
                this.m_Shine2Mesh = changeObject.transform.FindChild(base.gameObject.name + "_Energy01").GetComponent<SkinnedMeshRenderer>();
                this.m_Shine2Mesh.sharedMaterial = shine2Mate;
            }
            if (changeObject.transform.FindChild(base.gameObject.name + "_Energy02") != null)
            {
                this.m_Shine2Mesh = changeObject.transform.FindChild(base.gameObject.name + "_Energy02").GetComponent<SkinnedMeshRenderer>();
                this.m_Shine2Mesh.sharedMaterial = shine2Mate;
            }
            // A null pedestal material leaves the pedestal unchanged.
            if ((this.m_PedestalMesh != null) && (padestalMate != null))
            {
                this.m_PedestalMesh.sharedMaterial = padestalMate;
            }
        }
        public override void PlayCompleteOccupationAction()
        {
            base.PlayCompleteOccupationAction();
            // Hides every variant; the next PlayRefleshAction shows the one matching the new
            // count.
            foreach (GameObject supplyObject in this.m_dicMainSupplyObject.Values)
            {
                supplyObject.SetActive(false);
            }
        }

        public override void PlayRefleshAction(int gimmickNo)
        {
            base.PlayRefleshAction(gimmickNo);
            // Reads the shared table directly, so gimmickNo must already be registered.
            // CMapGimmickManager increments m_OccupationCount on each completed occupation.
            Ord.Client.Render.Data.RenderClass.CMapGimmickData gimmickData = Ord.Client.Render.Data.CRenderData.MapGimmickData[gimmickNo];
            int lastIndex = this.m_SupplyChangeCount.Length - 1;
            // With thresholds {1, 3, 5}: count 0 or 1 gives index 0, count 2 gives index 1, and
            // count 7 exceeds 5 and takes the last index, 2.
            if (gimmickData.m_OccupationCount <= this.m_SupplyChangeCount[lastIndex])
            {
                for (int i = 0; i < this.m_SupplyChangeCount.Length; i++)
                {
                    if (gimmickData.m_OccupationCount <= this.m_SupplyChangeCount[i])
                    {
                        this.m_NowUseObjectNo = i;
                        break;
                    }
                }
            }
            else
            {
                this.m_NowUseObjectNo = lastIndex;
            }
            // Clamps to the number of variants found; for example, four thresholds but three
            // children turns index 3 into 2.
            if (this.m_NowUseObjectNo >= this.m_dicMainSupplyObject.Count)
            {
                this.m_NowUseObjectNo = this.m_dicMainSupplyObject.Count - 1;
            }
            // Other variants are not hidden here and rely on an earlier occupation or reset having
            // hidden them.
            this.m_dicMainSupplyObject[this.m_NowUseObjectNo].SetActive(true);
        }

        public override void ResetData()
        {
            foreach (GameObject supplyObject in this.m_dicMainSupplyObject.Values)
            {
                supplyObject.SetActive(false);
            }
            // Reactivates the variant that was in use before the reset unless the object is
            // occupied, then sets the index back to 0 for the next refresh.
            this.m_dicMainSupplyObject[this.m_NowUseObjectNo].SetActive(!this.m_isOccupation);
            this.m_NowUseObjectNo = 0;
            this.m_isOccupation = false;
        }

        public override void SetGimmickObjectMaterial(eTEAMID team)
        {
            base.SetGimmickObjectMaterial(team);
            // Two-slot arrays: slot 0 is the body colour and slot 1 the shine. Both sets share the
            // same shine material in slot 1.
            Material[] firstColorMates = new Material[2];
            Material[] secondColorMates = new Material[2];
            Material shine1Mate = null;
            Material shine2Mate = null;
            Material padestalMate = null;
            switch (team)
            {
                case eTEAMID.NEUTRAL:
                // Any team value not listed falls through to the neutral materials.
                default:
                    firstColorMates[0] = this.m_NeutralColorMaterial;
                    firstColorMates[1] = this.m_NeutralShineColorMaterial;
                    secondColorMates[0] = this.m_NeutralColor2Material;
                    secondColorMates[1] = this.m_NeutralShineColorMaterial;
                    shine1Mate = this.m_NeutralShineColorMaterial;
                    shine2Mate = this.m_NeutralShine2ColorMaterial;
                    padestalMate = this.m_NeutralColorMaterial;
                    break;

                case eTEAMID.EAST_TEAM:
                    firstColorMates[0] = this.m_EastColorMaterial;
                    firstColorMates[1] = this.m_EastShineColorMaterial;
                    secondColorMates[0] = this.m_EastColor2Material;
                    secondColorMates[1] = this.m_EastShineColorMaterial;
                    shine1Mate = this.m_EastShineColorMaterial;
                    shine2Mate = this.m_EastShine2ColorMaterial;
                    padestalMate = this.m_EastColorMaterial;
                    break;

                case eTEAMID.WEST_TEAM:
                    firstColorMates[0] = this.m_WestColorMaterial;
                    firstColorMates[1] = this.m_WestShineColorMaterial;
                    secondColorMates[0] = this.m_WestColor2Material;
                    secondColorMates[1] = this.m_WestShineColorMaterial;
                    shine1Mate = this.m_WestShineColorMaterial;
                    shine2Mate = this.m_WestShine2ColorMaterial;
                    padestalMate = this.m_WestColorMaterial;
                    break;
            }
            for (int i = 0; i < this.m_dicMainSupplyObject.Count; i++)
            {
                // Variants 0 and 1 get the first colour set, and variants 2 and up get the second.
                if (i < 2)
                {
                    this.ChangeMaterial(this.m_dicMainSupplyObject[i], firstColorMates, shine1Mate, shine2Mate, padestalMate);
                }
                else
                {
                    this.ChangeMaterial(this.m_dicMainSupplyObject[i], secondColorMates, shine1Mate, shine2Mate, padestalMate);
                }
            }
        }
    }
}
