/*
 * Drives four unit stone slots from the m_UnitStoneData array. Indexes 0–3 are fixed, so the array
 * needs at least four entries or Update throws. Each frame, every slot's display data and escape
 * gauge are sent to CRenderManager, and ticked one-shot flags fire death, reload, skill, sortie or
 * status-icon calls. Death and reload start SetRenderControll, which hides or shows the slot once
 * the returned animation time has passed. From then on, that changed isRender is sent each frame.
 */
using UnityEngine;
using System.Collections;
using System;
using Ord.Client;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;

public class CRenderTestUnitStoneProcess : MonoBehaviour
{
	public bool NoUnitStoneRender;

	/// <summary>
	/// Holds the last applied NoUnitStoneRender value. The four isRender flags are overwritten only
	/// when the toggle changes, so per-slot edits and coroutine results stand in between.
	/// </summary>
	bool NoUnitStoneRenderFlg = false;

	[SerializeField]
	public UnitStoneData[] m_UnitStoneData;

	void Awake()
	{
	}


	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(NoUnitStoneRenderFlg != NoUnitStoneRender)
		{
			NoUnitStoneRenderFlg = NoUnitStoneRender;
			for(int i = 0; i < 4; i++)
			{
				m_UnitStoneData[i].isRender = !NoUnitStoneRender;
			}
		}

		for ( int i = 0 ; i < 4; i++ )
        {
		
			// Every slot gets the same fixed 10.9 and empty-string trailing arguments.
			CRenderManager.UpdateUnitStoneData ( i, m_UnitStoneData[i].UnitType, m_UnitStoneData[i].Rarity, m_UnitStoneData[i].Health, m_UnitStoneData[i].SkillGuage, m_UnitStoneData[i].IllustName
				,m_UnitStoneData[i].CostNum, m_UnitStoneData[i].HP, m_UnitStoneData[i].ATK, m_UnitStoneData[i].Lv, m_UnitStoneData[i].isSkillReady, m_UnitStoneData[i].isSelect, m_UnitStoneData[i].isSortie, m_UnitStoneData[i].isSortieReady, m_UnitStoneData[i].isRender, 10.9f, string.Empty);


	        if (m_UnitStoneData[i].PlayDeathAnim)
	        {
	            m_UnitStoneData[i].PlayDeathAnim = false;
	            // The returned animation length is used as the wait in seconds before the render
	            // change.
	            float animTime = CRenderManager.PlayDeathAnimation ( i, m_UnitStoneData[i].DeathAnim );
	            // A death animation hides the slot when it ends (false), and a reload shows it
	            // again (true). A later death or reload on the same slot starts another coroutine,
	            // so whichever finishes last decides isRender.
	            StartCoroutine (SetRenderControll (i, animTime, false));
	        }

	        if (m_UnitStoneData[i].PlayReload)
	        {
	            m_UnitStoneData[i].PlayReload = false;
	            float animTime = CRenderManager.PlayReloadAnimation ( i, m_UnitStoneData[i].eNextUnitType );
	            StartCoroutine (SetRenderControll (i, animTime, true));
	        }
	        if (m_UnitStoneData[i].PlaySkillShot)
	        {
	            m_UnitStoneData[i].PlaySkillShot = false;
	            CRenderManager.InvocationSkill ( i, m_UnitStoneData[i].AutoSkill );
	        }
	        if (m_UnitStoneData[i].PlaySortie)
	        {
	            m_UnitStoneData[i].PlaySortie = false;
	            CRenderManager.PlaySortieAnimation ( i );
	        }
	        if (m_UnitStoneData[i].AddStatusIcon)
	        {
	            m_UnitStoneData[i].AddStatusIcon = false;
	            CRenderManager.AddStoneAbnormalStatus ( i, m_UnitStoneData[i].StatusIcon );
	        }

			CRenderManager.SetUnitStoneEscapeGuage ( i, m_UnitStoneData[i].EscapeValue, m_UnitStoneData[i].isEscapeGuageRender );

		}
	}

    /// <summary>
    /// WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the change indefinitely.
    /// </summary>
    IEnumerator SetRenderControll (int index, float time, bool isRender)
    {
        yield return new WaitForSeconds (time);
        m_UnitStoneData[index].isRender = isRender;
    }

	[Serializable]
	public class UnitStoneData
	{
		public string IllustName = "crd3_03_01";
		[Range( 0, 1)]
		public float Health = 1f;
		[Range( 0, 1)]
		public float SkillGuage = 1f;
		public int CostNum = 7;
		public int HP = 100;
		public int ATK = 100;
		public int Lv = 1;

		public eCONDITION_ICON StatusIcon = eCONDITION_ICON.CROWD_CONTROL_ICON_CONDITION;

		public eUNIT_TYPE UnitType = eUNIT_TYPE.RANGE;
		public eRARITY Rarity = eRARITY.MONSTER;
		public float EscapeValue = 1f;


		public bool isSortie = false;
		public bool isSelect = false;
		public bool isSortieReady = false;
		public bool isSkillReady = false;
		public bool isRender = true;

		public bool AddStatusIcon = false;
		public bool RemoveStatusIcon = false;

		public eELEMENT DeathAnim = eELEMENT.NONE;
		public bool PlayDeathAnim = false;

		public eUNIT_TYPE eNextUnitType = eUNIT_TYPE.ATTACKER;
		public bool PlayReload = false;

		public bool PlaySkillShot = false;
		public bool AutoSkill = false;

		public bool PlaySortie = false;

		public bool isEscapeGuageRender = false;

	}
}
