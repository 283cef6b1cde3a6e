using UnityEngine;

public class Test : MonoBehaviour {

  public bool a;

	// Use this for initialization
	void Start () {
    if (a) {
      // A single push at start, up or down by 200, depending on a.
      rigidbody2D.AddForce(Vector3.up * 200);
    } else {
      rigidbody2D.AddForce(-Vector3.up * 200);
    }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
