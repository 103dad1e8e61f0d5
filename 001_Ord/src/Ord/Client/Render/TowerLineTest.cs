/*
 * Keyboard tester for CTowerLineController; Start looks up the Tower, Player and Enemy objects by
 * name, and Update handles the keys. A clears all tower lines and destroys every unit whose index
 * is stored in ControllNoStore. R destroys one randomly chosen stored unit, and Space adds a cube
 * while fewer than 100 indices are stored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ord.Client.Render
{
    /// <summary>
    /// タワーライン製作中のテスター
    /// </summary>
    public class TowerLineTest : MonoBehaviour
    {
        public CTowerLineController towerLineController;
        //敵・味方・タワーなどのゲームオブジェクト入れるところ
        public GameObject Tower;
        public GameObject[] Units = new GameObject[100];

        public List<int> ControllNoStore = new List<int>();

        // Use this for initialization
        void Start()
        {
            Tower = GameObject.Find("Tower");
            Units[0] = GameObject.Find("Player");
            Units[1] = GameObject.Find("Enemy");
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space) && ControllNoStore.Count < 100)
            {
                GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                // Random.value lies between 0 and 1, so x and z fall between -15 and 15.
                cube.transform.position = new Vector3(Random.value * 30 - 15, 0, Random.value * 30 - 15);
            }

            if (Input.GetKeyDown("a"))
            {
                towerLineController.DeleteAllLine();
                foreach (int i in ControllNoStore)
                {
                    Destroy(Units[i]);
                }
                ControllNoStore.Clear();
            }

            if (Input.GetKeyDown("r") && ControllNoStore.Count >= 1)
            {
                // The int overload of Random.Range excludes its upper bound, so the pick is always
                // a valid list index.
                int ListIndex = Random.Range(0, ControllNoStore.Count);
                int CurPosition = ControllNoStore[ListIndex];
                // Remove drops the first matching value, which is the picked entry unless the same
                // number is stored twice.
                ControllNoStore.Remove(CurPosition);
                Destroy(Units[CurPosition]);
            }
        }
    }
}
