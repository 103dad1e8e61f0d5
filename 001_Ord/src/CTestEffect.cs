/*
 * Drives an effect-spawning test scene. Awake precomputes spiral and grid positions, loads every
 * effect set prefab under the Resources path and shows the selected one. Public handlers then step
 * through the set, the timing slot, the layout and a spawn count. The pair EffectSetID and
 * iUsingTime picks one SkillEffectData entry, and EffectExistCheck hides the create button and
 * shows "None" when that entry has no effect. CreateEffectSingle, also run by the A key, spawns
 * that effect iCreateNum times through CRenderManager.FieldEffect in the chosen layout, while
 * Update shows the live effect count every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Client.Render;
using Ord.Client.Render.Effect;
using Ord.Client;
public class CTestEffect : MonoBehaviour
{
    /// <summary>
    /// Number of copies CreateEffectSingle spawns; the increment and decrement handlers keep it
    /// within 1 to 300, which keeps every array index used in CreateEffectSingle in range.
    /// </summary>
    public int iCreateNum = 1;

    /// <summary>
    /// Layout selector: 0 is the spiral, 1 stacks all copies on the first spiral point, 2 uses
    /// every third spiral point and 3 uses the grid; ChangeFormation cycles it.
    /// </summary>
    private int iEffectFormation;

    public Transform testPrefab;
    public Vector3[] pos;
    public Vector3[] squarePos;
    public UILabel CreateNumLabel;
    public UILabel EffectNameLabel;
    public UILabel UsingTimeLabel;
    public UILabel EffectSetNameLabel;
    public UILabel EffectFormationLabel;
    public UIButton CreateButton;
    public CFieldEffectManager RMEffect;
    public UILabel NowEffectNumLabel;
    public string[] EffectSetNames;
    public int iUsingTime; //0発生前　1発生時　2発生中　3発生後　4ヒット

    private string[] sUsingTime = new string[] { "発生前", "発生時", "発生中", "発生後", "ヒット"};

    private string[] sFormation = new string[] { "渦巻き", "重ねる", "離す", "格子" };

    /// <summary>
    /// Static, so it is shared by all instances; it holds only the most recent W-key spawn, which
    /// is the one the E key despawns.
    /// </summary>
    static GameObject testobject;

    public int EffectSetID;

    /// <summary>
    /// Multiplier on the unit grid in squarePos; with 7, grid point (2,0,3) lands at (14,0,21).
    /// </summary>
    public float squareSpace = 7;

    void Awake()
    {
        squarePos = new Vector3[300];
        pos = new Vector3[900];
        float rad = 0;
        float L = 10; 
        for (int i = 0; i < 900; i++)
        {
            // The angle step shrinks as 3/(i+1) while the radius grows by 1.5, giving an outward
            // spiral: i=0 gives rad 3 and L 11.5, and i=1 gives rad 4.5 and L 13.
            rad += 3f / (i + 1);
            L += 1.5f;
            pos[i] = new Vector3(L * Mathf.Cos(rad), 0, L * Mathf.Sin(rad));
        }
        for (int i = 0; i < 300; i++)
        {
            // Integer division makes rows of ten, so i=23 gives (2,0,3) and the 300 points cover a
            // 30 by 10 unit grid.
            squarePos[i] = new Vector3((i / 10) * 1, 0, (i%10) * 1);
        }
        GameObject[] objects = Resources.LoadAll<GameObject>("AssetBundles/Effect/EffectSet");

        for (int i = 0; i < objects.Length; i++)
        {
            // EffectSetPrefabsList and EffectSetNames are filled from the same array in the same
            // order, so EffectSetID indexes both.
            EffectSetPrefabsList.Add(objects[i].GetComponent<CSkillEffectSet>());
        }

        EffectSetNames = new string[objects.Length];
        for (int i = 0; i < objects.Length; i++)
        {
            EffectSetNames[i] = objects[i].name;
        }
        EffectSetNameLabel.text = EffectSetNames[EffectSetID];
        EffectExistCheck();
    }
    void EffectExistCheck()
    {
        if (EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_Effect != null)
        {
            CreateButton.gameObject.SetActive(true);
            EffectNameLabel.text = EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_Effect.name;
        }
        else
        {
            CreateButton.gameObject.SetActive(false);
            EffectNameLabel.text = "None";
        }
    }
    public void ChangeUsingTime()
    {
        iUsingTime++;
        if (iUsingTime >=5)
        {
            iUsingTime = 0;
        }
        UsingTimeLabel.text = sUsingTime[iUsingTime];
        EffectExistCheck();
    }
    public void IncrementEffectID()
    {
        EffectSetID++;
        // Wraps past the last loaded set back to 0; DecrementEffectID wraps the other way, to the
        // last index.
        if (EffectSetID >= EffectSetNames.Length)
        {
            EffectSetID = 0;
        }
        EffectSetNameLabel.text = EffectSetNames[EffectSetID];
        EffectExistCheck();
    }
    public void DecrementEffectID()
    {
        EffectSetID--;
        if (EffectSetID < 0)
        {
            EffectSetID = EffectSetNames.Length - 1;
        }
        EffectSetNameLabel.text = EffectSetNames[EffectSetID];
        EffectExistCheck();
    }
    public void ChangeFormation()
    {
        iEffectFormation++;
        if (iEffectFormation >=4)
        {
            iEffectFormation = 0;
        }
        EffectFormationLabel.text = sFormation[iEffectFormation];
    }
    public void ClearAll()
    {
        CRenderManager.FieldEffect.ClearEffectAll();
    }
	// Use this for initialization
	void Start () {

   }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown("q"))
        {
        }

        if (Input.GetKeyDown("w"))
        {
            testobject = CPrefabLoader.Instance.Spawn(testPrefab.gameObject);
        }
        if (Input.GetKeyDown("e"))
        {
            CPrefabLoader.Instance.Despawn(testobject);
        }
        if (Input.GetKeyDown("a"))
        {
            CreateEffectSingle();
        }
        if (Input.GetKeyDown("t"))
        {

        }
        NowEffectNumLabel.text = RMEffect.m_nowEffectNum.ToString();
	}
    
    void DestroyPool(string name)
    {

    }
    public void IncrementNum()
    {
        iCreateNum++;
        if (iCreateNum >= 300)
        {
            iCreateNum = 300;
        }
        CreateNumLabel.text = iCreateNum.ToString();
    }
    public void DecrementNum()
    {
        iCreateNum--;
        if (iCreateNum <= 1)
        {
            iCreateNum = 1;
        }
        CreateNumLabel.text = iCreateNum.ToString();
    }
    public void DecrementNum10()
    {
        // The clamp runs after the step, so from 5 a decrement of 10 gives -5 and then 1.
        iCreateNum-=10;
        if (iCreateNum <= 1)
        {
            iCreateNum = 1;
        }
        CreateNumLabel.text = iCreateNum.ToString();
    }
    public void IncrementNum10()
    {
        iCreateNum += 10;
        if (iCreateNum >= 300)
        {
            iCreateNum = 300;
        }
        CreateNumLabel.text = iCreateNum.ToString();
    }
    public void CreateEffectSingle()
    {
        for (int i = 0; i < iCreateNum; i++)
        {
            // The check runs once per copy; when the selected slot has no effect, nothing is
            // spawned.
            if (EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_Effect != null)
            {
                switch (iEffectFormation)
                {
                    case 0:
                        // Each copy goes to its layout position plus the effect data's m_OffSet,
                        // with unit scale.
                        CRenderManager.FieldEffect.CreateEffect(EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_Effect, pos[i]+ EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_OffSet, 0, new Vector3(1, 1, 1), null);
                        break;
                    case 1:
                        CRenderManager.FieldEffect.CreateEffect(EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_Effect, pos[0]+ EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_OffSet, 0, new Vector3(1, 1, 1), null);
                        break;
                    case 2:
                        // Index i*3 reaches at most 897 when iCreateNum is 300, so it stays inside
                        // the 900-entry pos array.
                        CRenderManager.FieldEffect.CreateEffect(EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_Effect, pos[i*3]+ EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_OffSet, 0, new Vector3(1, 1, 1), null);
                        break;
                    case 3:
                        CRenderManager.FieldEffect.CreateEffect(EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_Effect, squarePos[i] * squareSpace + EffectSetPrefabsList[EffectSetID].SkillEffectData[iUsingTime].m_OffSet, 0, new Vector3(1, 1, 1), null);
                        break;
                }
            }
        }
    }

    public void ClearEffectAll()
    {
        CRenderManager.FieldEffect.ClearEffectAll();
    }

    public List<CSkillEffectSet> EffectSetPrefabsList = new List<CSkillEffectSet>();
}
