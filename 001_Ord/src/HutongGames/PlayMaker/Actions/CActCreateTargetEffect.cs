/*
 * PlayMaker action that places target marker effects on map positions and on troops under one
 * manageID, or deletes them. Each marker picks its prefab by index into prefabTexts, so entries of
 * mapPrefabs and troopPrefabs must lie from 0 to 3. The arrays have fixed sizes from the MAX_
 * constants, so Num_Map can be at most 10 and Num_Troop at most 29.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("ターゲットエフェクトを出す")]
    public class CActCreateTargetEffect : CActBase
    {
        public static int MAX_TARGET_MAP = 10;
        public static int MAX_TARGET_TROOP = 29;
        public static int MAX_MANAGE_ID = 15;

        public bool b_AllDelete;
        public bool b_Delete;
        public int i_DeleteNum = 1;
        public int[] DeleteIDs = new int[MAX_MANAGE_ID];

        public int manageID;
        public int Num_Map;
        public Vector3[] MapPos = new Vector3[MAX_TARGET_MAP];
        public int[] mapPrefabs = new int[MAX_TARGET_MAP];
        public bool[] MiniMapFlag_Map = new bool[MAX_TARGET_MAP];

        public int Num_Troop;
        public int[] troopPrefabs = new int[MAX_TARGET_TROOP];
        public bool[] MiniMapFlag_Troop = new bool[MAX_TARGET_TROOP];
        public int[] targetTroopIDs = new int[MAX_TARGET_TROOP];

        public static string[] prefabTexts = new string[] { "efc_set_TargetBig_Blue", "efc_set_TargetBig_Red", "efc_set_TargetSmall_Blue", "efc_set_TargetSmall_Red" };
        public static int[] prefabIDs = new int[] { 0, 1, 2, 3};

        void Start()
        {

        }

        void Update()
        {

        }

        public override void OnEnter()
        {
            // All-delete wins over a partial delete, and either one skips creation.
            if (b_AllDelete)
            {
                Ord.Client.Render.CRenderManager.FieldEffect.DeleteAllTargetEffect();
                Finish();
                return;
            }
            else if (b_Delete)
            {
                // Passes the count and the id array together to the field effect manager.
                Ord.Client.Render.CRenderManager.FieldEffect.DeleteTargetEffect(i_DeleteNum, DeleteIDs);
                Finish();
                return;
            }


            // Indices become prefab names here; for example, mapPrefabs[0] = 3 gives
            // efc_set_TargetSmall_Red for the first map marker.
            string[] mapP = new string[Num_Map];
            for (int i = 0; i < Num_Map; i++)
            {
                mapP[i] = prefabTexts[mapPrefabs[i]];
            }

            string[] troopP = new string[Num_Troop];
            for (int i = 0; i < Num_Troop; i++)
            {
                troopP[i] = prefabTexts[troopPrefabs[i]];
            }

            // Both creates share manageID, and the full fixed-size arrays are passed along with
            // their counts.
            Ord.Client.Render.CRenderManager.FieldEffect.CreateTargetMapEffects(manageID, Num_Map, MapPos, mapP, MiniMapFlag_Map);
            Ord.Client.Render.CRenderManager.FieldEffect.CreateTargetTroopEffects(manageID, Num_Troop, targetTroopIDs, troopP, MiniMapFlag_Troop);
            Finish();
        }

    }
}
