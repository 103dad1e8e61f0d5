/*
 * Serializable record of COneFC entries, string-keyed battle members and the random seed for the
 * field.
 */
using System.Collections.Generic;
using System;
using Ord.Common.PlayerData;

namespace Ord.Client.Network
{
[Serializable]
public class CReplayData{

    public Dictionary<int, COneFC> m_dtFC;
    public Dictionary<string, PlayerDataBattleMember> m_dictBattleMember;
    public int m_fieldRandomSeed;
}

}
