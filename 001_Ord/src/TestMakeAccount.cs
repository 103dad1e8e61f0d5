/*
 * Inspector trigger: when Send is ticked, one account-creation coroutine starts for MakeAccountNum
 * accounts from beginGarnorexID, and the flag is cleared. The object survives scene loads.
 */
using UnityEngine;
using Ord.Common;

public class TestMakeAccount : MonoBehaviour
{
    public int MakeAccountNum = 10;
    public int beginGarnorexID;
    public bool Send;

    void Awake()
    {
        DontDestroyOnLoad (this);
    }

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
        if(Send)
        {  
            StartCoroutine(Ord.Client.Menu.CCLConnect.Instance.CoAccountMake(MakeAccountNum, beginGarnorexID));
            Send = false;
        }
    }
}
