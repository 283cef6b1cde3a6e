/*
 * Shakes the button while the cursor is over it. The Shake coroutine starts a two-second position
 * and rotation shake every two seconds, both ignoring time scale, until the cursor leaves.
 */
using UnityEngine;
using System.Collections;

public class PauseButtonScript : MonoBehaviour
{
    bool shaking = false;
    private void OnMouseEnter()
    {
        Debug.Log("wszedlem na button");
        // shaking stays true until the position shake's oncomplete calls ResumeMove, so entering
        // again during a running shake starts no second loop.
        if(!shaking)
        {
            StartCoroutine("Shake");
        }
    }
    
    private void OnMouseExit()
    {
        StopCoroutine("Shake");
    } 
    
    private IEnumerator Shake()
    {
        while(true)
        {
            shaking = true;
            iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(0.05f,0.05f,0f), "time", 2f, "easetype", "linear", "oncomplete", "ResumeMove","ignoretimescale","true"));
            iTween.ShakeRotation(gameObject, iTween.Hash("amount", new Vector3(0f,0f, 2f), "time", 2f, "easetype", "linear", "ignoretimescale","true"));
            
            yield return new WaitForSeconds(2f);
        }
    }
    
    void ResumeMove()
    {
        shaking = false;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
