/*
 * Holds the map master data and display name on a MonoBehaviour, and Instance returns whichever
 * CMapInfo ran Awake most recently.
 */
using UnityEngine;
using Ord.Client.Sound;
using Ord.Client.Battle;
using Ord.Client.Network;
using Ord.Common;

namespace Ord.Client
{
public class CMapInfo : MonoBehaviour {
    private static CMapInfo s_instance;

	/// <summary>
    /// マップ情報
	/// </summary>
    public Ord.Common.MMapMasterData m_MapData;
    
    /// <summary>
    /// 表示するマップの名称
    /// </summary>
    public string m_MapName;

	public static CMapInfo Instance
	{
		get{ return s_instance; }
	}

	private void Awake( )
    {
        s_instance = this;
    }
}
}
