/*
 * Fills a tower array with random test values when the object wakes, then on every frame pushes
 * the Inspector's game time and both portal positions to CRenderManager. Editing m_GameTime,
 * bluePortalPos or redPortalPos during play takes effect on the next frame.
 */
using UnityEngine;
using System;
using Ord.Client;
using Ord.Client.Render;

public class CRenderTestGameParameter : MonoBehaviour
{
	[SerializeField]
	public TowerData[] m_TowerData;

	public Vector3 bluePortalPos = new Vector3();
	public Vector3 redPortalPos = new Vector3();

	[Range(1, 7)]
	public int towerNum = 7;
	[Range(0, 180)]
	public int m_GameTime = 180;

	[Serializable]
	public class TowerData
	{
		public Vector3 Pos;
		public int No;
		public float BlueGuage;
		public eBELONGPARTY CaptureTeam;

		public bool Holding;
		public eBELONGPARTY HoldingParty;

		public TowerData()
		{
			Pos				= Vector3.zero;
			No				= 0;
			CaptureTeam		= eBELONGPARTY.NONE;
			Holding			= false;
			HoldingParty	= eBELONGPARTY.NONE;

		}
	}


	void Awake()
	{

		// towerNum is read only here, so any towers set in the Inspector are replaced by towerNum
		// fresh entries, and changing towerNum during play does not resize the array.
		m_TowerData = new TowerData[towerNum];
		for (int i = 0; i < m_TowerData.Length; i++) {
			m_TowerData[i] = new TowerData();
			m_TowerData[i].No = i;
			m_TowerData[i].BlueGuage = 0.5f;
			// Each coordinate is a float drawn from 0 to 30 inclusive, so towers land somewhere in
			// a 30-unit cube from the origin.
			m_TowerData[i].Pos = new Vector3 (UnityEngine.Random.Range (0f, 30f), UnityEngine.Random.Range (0f, 30f), UnityEngine.Random.Range (0f, 30f));
			m_TowerData [i].CaptureTeam = eBELONGPARTY.NONE;
		}

	}
	void Update()
	{
		CRenderManager.UpdateGameParameter (m_GameTime);
		CRenderManager.UpdatePortalData(bluePortalPos, redPortalPos);
	}



}
