using UnityEngine;

public class SetClasicRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Forces identity world rotation every frame, overriding any parent rotation.
		transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
	}
}
