/*
 * Feeds a march line a fixed six-point path. Start sets the points and calls InitMarchLine, then
 * every frame Update shifts the first point 0.1 along x and passes the whole array to
 * SetDestinationPoint.
 */
using UnityEngine;

public class MarchLineTest : MonoBehaviour {
    public Ord.Client.Render.CRenderMarchLine marchlineController;
    public Vector3[] Points;
	// Use this for initialization
	void Start ()
    {
        Points = new Vector3[6];
        Points[0] = new Vector3(0, 0, 0);
        Points[1] = new Vector3(10, 0, 0);
        Points[2] = new Vector3(10, 0, 10);
        Points[3] = new Vector3(0, 0, 20);
        Points[4] = new Vector3(40, 0, 40);
        Points[5] = new Vector3(50, 0, 0);
        marchlineController.InitMarchLine();
	}
	
	// Update is called once per frame
	void Update ()
    {
        Points[0].x += 0.1f;
        marchlineController.SetDestinationPoint(Points);
	}
}
