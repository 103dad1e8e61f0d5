/*
 * Builds a test battle scene in Awake. It finds the MoveIn and MoveOut markers, clones
 * PartyTemplate into 30 parties of 4 units each under this object, numbers them and assigns each
 * party a side, then destroys the template. Start afterwards switches the render manager into
 * battle mode.
 */
using UnityEngine;

public class CRenderTestCharacter : MonoBehaviour {

    [SerializeField]
    public CParty[] cParty;
	
    [System.Serializable]
    public class CParty
    {
        public CRenderTestParty cPartyTest;
        public CRenderTestUnit[] cUnitTest;
    }

    public GameObject PartyTemplate;

    public GameObject MoveIn = null;
    public GameObject MoveOut = null;


    private void Awake()
    {
        // Both markers must exist in the scene under exactly these names, because their positions
        // are copied into every party below.
        MoveIn = GameObject.Find("MoveIn").gameObject;
        MoveOut = GameObject.Find("MoveOut").gameObject;

        cParty = new CParty[30];
        for (int j = 0; j < cParty.Length; j++)
        {
            cParty[j] = new CParty();
            GameObject m_oParty = GameObject.Instantiate(PartyTemplate);
            Ord.Client.Render.CRenderDef.AddChild(this.transform, m_oParty.transform, "Party_" + j);
            cParty[j].cPartyTest = m_oParty.GetComponent<CRenderTestParty>();
            cParty[j].cPartyTest.No = j;
            // Random.Range(0, 0) returns 0, so each party starts at x 0 and z 0, at a height of
            // 10.
            cParty[j].cPartyTest.transform.localPosition = new Vector3(Random.Range(0, 0), 10, Random.Range(0, 0));
            cParty[j].cUnitTest = new CRenderTestUnit[4];

            for (int k = 0; k < cParty[j].cUnitTest.Length; k++)
            {
                cParty[j].cUnitTest[k] = m_oParty.transform.FindChild("Unit_" + (k + 1)).GetComponent<CRenderTestUnit>();
                // Unit numbers run across all parties, so party 2, rank 3 gets 3 + 2 * 4 = 11.
                cParty[j].cUnitTest[k].No = k + (j * 4);
                cParty[j].cUnitTest[k].PartyNo = j;
                cParty[j].cUnitTest[k].RankNo = k;
                cParty[j].cUnitTest[k].ModelName = GetRandomModelName();
            }

            // Party 0 is the player, parties 1 to 14 are friends, and parties 15 to 29 are
            // enemies.
            if (j == 0)
            {
                cParty[j].cPartyTest.Belong = Ord.Client.eBELONGPARTY.PLAYER;
            }
            else if (j < 15)
            {
                cParty[j].cPartyTest.Belong = Ord.Client.eBELONGPARTY.FRIEND;
            }
            else
            {
                cParty[j].cPartyTest.Belong = Ord.Client.eBELONGPARTY.ENEMY;
            }

            cParty[j].cPartyTest.MoveIn = MoveIn.transform.position;
            cParty[j].cPartyTest.MoveOut = MoveOut.transform.position;
        }
        // The template is destroyed only after all 30 clones exist, because each Instantiate
        // copies from it.
        Destroy(PartyTemplate);
    }

    // Use this for initialization
    void Start () {
        Ord.Client.Render.CRenderManager.StartBattleMode();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    string GetRandomModelName()
    {
        return null;
    }
}
