/*
 * Each frame, shows or hides the children named "0" to "3" to match the local player's first four
 * unit slots. A child is shown when its unit is ready to summon (if m_bCheckSummon is set) or has
 * a skill available (if m_bCheckSkill is set). Otherwise it is hidden.
 */
using UnityEngine;

using Ord.Client.Battle;

public class CStoneTapUIController : MonoBehaviour {

    public bool m_bCheckSummon;
    public bool m_bCheckSkill;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // When there is no local player, nothing is touched, so each child keeps its last state.
        var cpaPlayer = CPartyAgent.GetLocalPlayer();

        if (cpaPlayer != null)
        {
            for (var i = 0; i < 4; ++i)
            {
                var cub = cpaPlayer.m_pUnits[i];

                // An empty slot skips SetActive, so its child keeps whatever state it was last
                // given.
                if (cub == null)
                {
                    continue;
                }

                var bAttack = false;

                if (m_bCheckSummon)
                {
                    if (cub.IsSummonReady())
                    {
                        bAttack = true;
                    }
                }

                if (m_bCheckSkill)
                {
                    if (cub.IsSkillAvailable())
                    {
                        bAttack = true;
                    }
                }

                transform.FindChild(i.ToString()).gameObject.SetActive(bAttack);
            }
        }
	}
}
