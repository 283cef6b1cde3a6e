using UnityEngine;

public class Checker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        BackCheck.instance.CheckMySpeedPercent(renderer);
	}
}
