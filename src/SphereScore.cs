using UnityEngine;

public class SphereScore : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag=="SweetCar"){
			// The part of the tag after its first five characters must parse as an int.
			StaticManager.SphereScore=int.Parse(gameObject.tag.Substring(5));
 			Destroy(gameObject);
		}
		// Any trigger, not only the car, requests a new spawn.
		StaticManager.SphereStatus = true;
	}

}
