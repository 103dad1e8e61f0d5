using UnityEngine;

/// <summary>
/// Holds a height value set in the inspector for other code to read.
/// </summary>
public class CItemLayout : MonoBehaviour
{
	public	float height;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
