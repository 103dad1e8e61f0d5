using UnityEngine;

public class FPSLabel : MonoBehaviour
{	
	public UILabel fps;
	public Ord.Client.CFPSCounter fpsc;
	

	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Copies the shared static string every frame; the fpsc field is not read here.
        fps.text = Ord.Client.CFPSCounter.s_sFPS;
	}
}
