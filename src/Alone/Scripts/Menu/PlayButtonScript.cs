/*
 * Bobs the play button endlessly by chaining FlyUp and FlyDown through oncomplete, moving one unit
 * up and then down over two seconds each. On hover it shows the outline, pauses the bob and shakes
 * the button until the cursor leaves.
 */
using UnityEngine;
using System.Collections;

public class PlayButtonScript : MonoBehaviour
{
    public Renderer outline;
    
    bool mouseOnButton = false;
    bool shaking = false;
    
    // Use this for initialization
    void Start ()
    {
        FlyUp();
    }

    void OnMouseEnter()
    {
        Debug.Log("wszedlem na button");
        if(!shaking)
        {
            StartCoroutine("Shake");
        }
        outline.enabled = true;
        mouseOnButton = true;
        iTween.Pause(gameObject, "MoveAdd");
    }

    void OnMouseExit()
    {
        outline.enabled = false;
        mouseOnButton = false;
        // Stopping the loop leaves the current shake running to its end, and that shake still
        // calls ResumeMove.
        StopCoroutine("Shake");
    }
    
    void ResumeMove()
    {
        // Called by the shake tween's oncomplete, so the bob resumes, and a new shake may start,
        // only after a shake finishes.
        iTween.Resume(gameObject, "MoveAdd");
        shaking = false;
    }

    IEnumerator Shake()
    {
        while(true)
        {
            shaking = true;
            iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(0.05f,0.05f,0f), "time", 2f, "easetype", "linear", "oncomplete", "ResumeMove"));
            iTween.ShakeRotation(gameObject, iTween.Hash("amount", new Vector3(0f,0f, 2f), "time", 2f, "easetype", "linear"));
            
            yield return new WaitForSeconds(2f);
        }
    }
    
    void FlyUp()
    {
        iTween.MoveAdd(gameObject, iTween.Hash("amount", new Vector3(0f, 1f, 0f), "time", 2f, "oncomplete", "FlyDown","easetype", "easeOutSine"));
    }

    void FlyDown()
    {
        iTween.MoveAdd(gameObject, iTween.Hash("amount", new Vector3(0f, -1f, 0f), "time", 2f, "oncomplete", "FlyUp", "easetype", "easeOutSine"));
    }
}
