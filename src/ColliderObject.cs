using UnityEngine;

public class ColliderObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnCollisionEnter(Collision collision) {
		// Stopping the run halts steering and camera tracking; the hit object goes after 3
		// seconds.
		StaticManager.CarIsRun = false;
		GameObject star = Instantiate(Resources.Load("SpaceExplosion")) as GameObject;
		star.transform.position=collision.gameObject.transform.position;

		Destroy(collision.gameObject,3);
		StaticManager.GameIsOver=true;


	}
}
