/*
 * Trigger that destroys entering objects whose tag starts with "Can" or equals "Barrier", sets the
 * matching respawn flag, and moves anything else 60 units forward along z.
 */
using UnityEngine;

public class BackgroundRemover : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter(Collider other){
		if(other.tag.Substring(0,3)=="Can")
		{
			Destroy(other.gameObject);
			StaticManager.SphereStatus=true;
		}else if(other.tag=="Barrier")
		{
			Destroy(other.gameObject);

			StaticManager.BarrierStatus=true;
		}else{
			
			Vector3 temp= other.GetComponent<Transform>().position;
			temp.z+=60;
			other.transform.position =temp;
		}

	}
}
