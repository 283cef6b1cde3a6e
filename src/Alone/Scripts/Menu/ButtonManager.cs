/*
 * Turns mouse input into button presses by raycasting with 3D physics from the cursor's point at
 * the camera along the camera's forward direction, then calling the hit Button's handlers. Init
 * must run before OnButtonDown or OnButtonUp, since both use the cached camera. On release, the
 * hit collider and the button's new state go to the callback given to Init.
 */
using UnityEngine;
using System;

public class ButtonManager : MonoBehaviour
{
    protected Button currentButton;
    protected Collider currentCollider;
        
    private RaycastHit rayHit;
    private Camera cam;                         
    private Vector3 camRaycastDir;
    private Action<Collider,bool> onButtonUp;
    
    public virtual void Init(Camera _cam, Action<Collider,bool> onButtonUpAction) 
    {
        cam = _cam;
        camRaycastDir = cam.transform.rotation * Vector3.forward;
        onButtonUp = onButtonUpAction;
   }
   
   /// <summary>
   /// Matches Button.ButtonAction, so Button picks its state-carrying OnButtonUp overload; virtual
   /// so a subclass can change what gets reported.
   /// </summary>
   protected virtual void ButtonUp(bool state) {
        onButtonUp(currentCollider, state);
   }
    
    public bool OnButtonDown()
    {
        if(Input.GetMouseButton(0) && Physics.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), camRaycastDir, out rayHit))
        {
            currentButton = rayHit.collider.GetComponent<Button>();
            if(currentButton != null)
            {
                currentButton.OnButtonDown();
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// For callers that have already done their own raycast; the parameter hides the rayHit field.
    /// </summary>
    public bool OnButtonDownHit(RaycastHit rayHit)
    {
        currentButton = rayHit.collider.GetComponent<Button>();
        if(currentButton != null)
        {
            currentButton.OnButtonDown();
            return true;
        }
        return false;
    }
    
    public bool OnButtonUp()
    {
        if(Input.GetMouseButtonUp(0) && Physics.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), camRaycastDir, out rayHit))
        {
            currentCollider = rayHit.collider;
            currentButton = currentCollider.GetComponent<Button>();
            if(currentButton != null)
            {
                currentButton.OnButtonUp(ButtonUp);
                return true;
            }
        }
        return false;
    }
}
