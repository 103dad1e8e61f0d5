/*
 * Wanders the object in random straight legs and reports its position and heading to
 * CRenderManager.UpdatePartyData every frame. Update starts the MoveParty coroutine whenever
 * MoveNow is false, and the coroutine clears MoveNow when its leg ends, so a new leg with a new
 * random heading begins on the next frame. OnBecameVisible and OnBecameInvisible toggle enabled,
 * which stops Update and its reporting while the renderer is off-screen. Disabling a MonoBehaviour
 * does not stop coroutines it started, so the current leg keeps running.
 */
using UnityEngine;
using System.Collections;
using Ord.Client;
using Ord.Client.Render;

public class CRenderTestParty : MonoBehaviour 
{

	public int No;
	public float LightIntensity;
	public bool isView;
	public eBELONGPARTY Belong;

	Transform Trans;
	bool MoveNow;
	public Vector3 MoveIn;
	public Vector3 MoveOut;

	// Use this for initialization
	void Start ()
	{
		Trans = transform;

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!MoveNow)
		{
			MoveNow = true;
			StartCoroutine(MoveParty());
			// A random yaw of 0 to 359 degrees sets the direction of the new leg, because the
			// coroutine moves along the local forward axis.
			Trans.localEulerAngles = new Vector3(0f,UnityEngine.Random.Range(0f,359f),0f);

		}

		CRenderManager.UpdatePartyData (No, transform.position, transform.rotation.eulerAngles.y, LightIntensity, true, Belong, false, false, false);
	}

	void OnBecameVisible()
	{
		enabled = true;
	}

	void OnBecameInvisible()
	{
		enabled = false;
	}


	IEnumerator MoveParty()
	{
		int loop = 0;
		// The integer overload excludes its upper bound, so a leg lasts 200 to 499 steps.
		int loopEnd = UnityEngine.Random.Range (200, 500);


		// At one step per fixed update, a leg of 300 steps at 0.15 covers 45 units unless a bound
		// turns it around.
		float moveSpeed =  UnityEngine.Random.Range (0.1f, 0.2f);
		while (loop < loopEnd) {
			loop++;
			Trans.Translate (Vector3.forward * moveSpeed);
			yield return new WaitForFixedUpdate ();

			// Local x or z at or past MoveIn (low side) or MoveOut (high side) turns the object
			// 180 degrees. The extra 0.5 step then pushes it back inside before the next check.
			// The continue skips the remaining checks for this step.
			if (Trans.localPosition.x <= MoveIn.x) {
				Trans.Rotate (0f, 180f, 0f);
				Trans.Translate (Vector3.forward * 0.5f);
				continue;
			}
			if (Trans.localPosition.z <= MoveIn.z) {
				Trans.Rotate (0f, 180f, 0f);
				Trans.Translate (Vector3.forward * 0.5f);
				continue;
			}
			if (Trans.localPosition.x >= MoveOut.x) {
				Trans.Rotate (0f, 180f, 0f);
				Trans.Translate (Vector3.forward * 0.5f);
				continue;
			}
			if (Trans.localPosition.z >= MoveOut.z) {
				Trans.Rotate (0f, 180f, 0f);
				Trans.Translate (Vector3.forward * 0.5f);
				continue;
			}

		}

		MoveNow = false;
	}

}
