using UnityEngine;

public class CameraTrack : MonoBehaviour {


	private Vector3 InitPosition;

	// Use this for initialization
	void Start () {
		InitPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {

		if (StaticManager.CarIsRun==true)
		{
			Vector3 temp= transform.position;
			// Keeps the camera's start offset from the car: z = start z + car z - car start z,
			// e.g. -10 + 35 - 5 = 20.
			temp.z  = InitPosition.z +MainControl.CurrentCandy.transform.position.z- StaticManager.InitialCarPosition;
			transform.position = temp;
		}	
	}
}
