/*
 * Exercises CTargetLineController from the keyboard while TestMode is on. Every frame, Update
 * calls UpdateLine for ids 0 to 99, each starting at (i*5,0,0) and pointing at targetPosition. The
 * J and K keys create a player or an enemy line starting at countia*5 on the x axis.
 */
using UnityEngine;
using Vectrosity;

namespace Ord.Client.Render
{
    /// <summary>
    /// ターゲットライン製作中のテスター
    /// </summary>
    public class TargetLineTest : MonoBehaviour
    {
        public eBELONGPARTY TestBelongPT;
        public bool TestMode = true;
        private VectorLine TargetLine;
        private Vector3[] Points;
        public Vector3 targetPosition;
        public int[] lineID;
        private int lineID2;
        public CTargetLineController targetLineController;

        static int countia = 0;


        // Use this for initialization
        void Start()
        {
            lineID = new int[10];
            for (int i = 0; i < lineID.Length; i++)
            {
                lineID[i] = -1;
            }
            targetPosition = new Vector3(15, 0, 0);
        }
        private void RenderTargetLine(int belongParty, Vector3 pos, Vector3 targetPos)
        {
        }
        // Update is called once per frame
        void Update()
        {
            if (TestMode)
            {
                for (int i = 0; i < 100; i++)
                {
                    // With the target Start sets, i=3 gives a line from (15,0,0) to (15,0,0), so
                    // start and end coincide.
                    targetLineController.UpdateLine(i, new Vector3(i*5, 0, 0), targetPosition);
                }
                if (Input.GetKeyDown("j"))
                {
                    targetLineController.CreateLine(eBELONGPARTY.PLAYER, new Vector3(countia * 5, 0, 0), targetPosition);
                }
                if (Input.GetKeyDown("k"))
                {
                    targetLineController.CreateLine(eBELONGPARTY.ENEMY, new Vector3(countia*5, 0, 0), targetPosition);
                }
            }

        }
    }

}
