/*
 * Spawns one copy of a prefab in Awake and attaches it under a chosen parent transform.
 */
using UnityEngine;

public class CAddPrefabs : MonoBehaviour {

    public GameObject m_AddPrefabs;
    public Vector3 m_SetPosition;
    public Transform m_Parent;

    // Use this for initialization
    void Awake () {

        GameObject Obj = Instantiate(m_AddPrefabs, m_SetPosition, Quaternion.identity) as GameObject;

        Obj.transform.parent = m_Parent;
        // Set again after parenting, so the offset is measured from the parent rather than the
        // world.
        Obj.transform.localPosition = m_SetPosition;
        Obj.transform.localScale = Vector3.one;
	}
	
    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
	
	}
}
