/*
 * Scene component holding camera values; CSect_Tank reads its fCameraDistance and position.
 */
using UnityEngine;
public class CCameraParam : MonoBehaviour {
	public float	fCameraDistance;
	public float	fTargetXRotate;
	public float	fTargetYRotate;
	public float	fOldXRotate;
	public float	fOldYRotate;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
