/*
 * A touchable toggle. Each release flips state and shows iconStateTrue or iconStateFalse to match.
 * A press highlights the button by enabling the highlight renderer or, when none is set and
 * scaleOnTouch is on, by tweening its scale. The highlight stays on only while OnButtonDown keeps
 * being called every frame, and a coroutine clears it once a frame passes without a call.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour {
    
    public bool state;
    public bool scaleOnTouch = false;
    public Renderer highlight;
    public Renderer iconStateTrue;
    public Renderer iconStateFalse;
    bool touch;
    bool stateless;
    Vector3 prevScale;
    bool _highlight;
    Transform thisTransform;
    
	void Awake () {
        thisTransform = transform;
        prevScale = thisTransform.localScale;
	}
	
	
	void Start () {
        SetState(state);
        highlightenabled = false;
	}
	
    bool highlightenabled
    {
        get
        {
            return _highlight;
        }
        set 
        {
            _highlight = value;
            
            if(highlight != null)
            {
                highlight.enabled = value;
            }
            else if(scaleOnTouch)
            {
                if(value)
                { 
                    // Scales relative to the current scale rather than prevScale, which is
                    // captured in Awake; from (1,1,1) the target is (0.9,0.9,0.9) over 0.4 s.
                    iTween.ScaleTo(gameObject, 0.9f * thisTransform.localScale, 0.4f);  
                }
                else
                {
                    iTween.ScaleTo(gameObject, prevScale, 0.4f); 
                }
            }
        }
    }

    public void OnButtonDown()
    {
        touch = true;
        if(!highlightenabled)
        {
            highlightenabled = true;
            // Started by name so that OnButtonUp can stop it by the same name.
            StartCoroutine("WaitForTouchScreenOut");
        }
    }
    
    public void OnButtonUp(StatelessButtonAction action)
    {
        SetState(!state);
        StopCoroutine("WaitForTouchScreenOut");
        highlightenabled = false;
        action();
    }
    
    public void OnButtonUp(ButtonAction action)
    {
        SetState(!state);
        action(state);
    }
    
    public void SetState(bool buttonState)
    {
        state = buttonState;
        if(iconStateTrue != null)
        {
            iconStateTrue.enabled = state;
        }
        if(iconStateFalse != null)
        {
            iconStateFalse.enabled = !state;
        }
    }

    public delegate void ButtonAction(bool state);
    public delegate void StatelessButtonAction();
    
    private IEnumerator WaitForTouchScreenOut()
    {
        while(touch)
        {
            touch = false;
            yield return null;
        }
        
        highlightenabled = false;
    }
    
    private void OnEnable()
    {
        highlightenabled = false;
    }
}
