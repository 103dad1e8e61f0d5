/*
 * Every frame, while the game camera exists, turns this object to the camera's yaw with pitch and
 * roll set to zero, so it faces the camera's heading.
 */
using UnityEngine;

namespace Ord.Client.Render.Tool
{
	public class CRotationToCameraRotate : MonoBehaviour 
	{
		void Start()
		{
		}
		void Update()
		{
			// カメラが回転した方角を向くようにするスクリプト
			if( Ord.Client.Menu.CMenuMan.Instance != null &&
				Ord.Client.Menu.CMenuMan.Instance.GameCamera != null ) {
				// カメラの向きを取得し、
				this.RotateY = Ord.Client.Menu.CMenuMan.Instance.GameCamera.transform.localRotation.eulerAngles;
				// X軸とZ軸の向きを0にして
				RotateY.x = RotateY.z = 0;
				// そのラジアンでオブジェクトを回転させる
				this.transform.localEulerAngles = RotateY;
			}
		}
		private Vector3 RotateY;
	}
}
