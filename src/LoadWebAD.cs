using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadWebAD : MonoBehaviour {
	
	public RawImage logoImage;
	
	string url = "http://banner.example/unity/bannerx.jpg";
	// Use this for initialization
	void Start () {
		StartCoroutine (addMaterial ());
	}

	IEnumerator addMaterial() {
		WWW www = new WWW (url);
		yield return www;
		
		// On a failed download the image keeps the texture it already had.
		if(www.error==null) {
			logoImage.texture = www.texture;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
