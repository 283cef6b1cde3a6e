/*
 * Places an object at Awake so its graphic's edge sits a set number of pixels from a screen edge.
 * It converts the position to screen space, measures the gfx bounds edge there and shifts the
 * centre. It then converts back and keeps the axes it did not move. The horizontal step runs first
 * and the vertical step reuses its screen point; the renderer can be hidden afterwards.
 */
using UnityEngine;

public class SidePositioning : MonoBehaviour {

  public enum HorizontalPosition {
    none, left, right
  }
  public enum VerticalPosition {
    none, top, bottom
  }

  Vector3 ScreenPositionEdge;
  Vector3 ScreenPositionCenter;
  Vector3 newWorldPosition;
  
  public Renderer gfx;

  public HorizontalPosition horiziontalPosition;
  public VerticalPosition verticalPosition;

  public Camera mainCamera;
  public bool turnOfRenderer = false;

  public int pixelsFromLeftOrRightEdge = 20;
  public int pixelsFromTopOrBottomEdge = 20;

  // Use this for initialization
  void Awake () {
    // Uses Camera.main when no camera is assigned.
    if (mainCamera == null) {
      SetupPosition(Camera.main);
    }
    else {
      SetupPosition(mainCamera);
    }
  }

  public void SetupPosition(Camera camera) {
    ScreenPositionCenter = camera.WorldToScreenPoint(transform.position);

    // Horizontal
    switch (horiziontalPosition) {
    case HorizontalPosition.left:
      ScreenPositionEdge = camera.WorldToScreenPoint(new Vector3(gfx.bounds.min.x, transform.position.y, transform.position.z));
      // The edge is moved to the given pixels by shifting the centre by their difference. For
      // example, centre 100 with edge 80 and 20 pixels becomes 40, which puts the edge at 20.
      ScreenPositionCenter.x += -ScreenPositionEdge.x + pixelsFromLeftOrRightEdge; 

      newWorldPosition = camera.ScreenToWorldPoint(ScreenPositionCenter);
      // Only x comes from the converted point; y and z are kept, so this case moves the object
      // sideways only.
      newWorldPosition.y = transform.position.y;
      newWorldPosition.z = transform.position.z;
      transform.position = newWorldPosition;

      break;

    case HorizontalPosition.right:
      ScreenPositionEdge = camera.WorldToScreenPoint(new Vector3(gfx.bounds.max.x, transform.position.y, transform.position.z));
      // The centre-to-edge gap is kept on the right side. For example, width 800, centre 100 and
      // edge 130 give 800 − 30 − 20 = 750, which puts the edge at 780.
      ScreenPositionCenter.x = Screen.width - (ScreenPositionEdge.x - ScreenPositionCenter.x) - pixelsFromLeftOrRightEdge; 

      newWorldPosition = camera.ScreenToWorldPoint(ScreenPositionCenter);
      newWorldPosition.y = transform.position.y;
      newWorldPosition.z = transform.position.z;
      transform.position = newWorldPosition;

      break;
    }

    // Vertical
    switch (verticalPosition) {
    case VerticalPosition.top:
      ScreenPositionEdge = camera.WorldToScreenPoint(new Vector3(transform.position.x, gfx.bounds.max.y, transform.position.z));
      // Same as the right case, measured from Screen.height.
      ScreenPositionCenter.y = Screen.height - (ScreenPositionEdge.y - ScreenPositionCenter.y) - pixelsFromTopOrBottomEdge; 

      newWorldPosition = camera.ScreenToWorldPoint(ScreenPositionCenter);
      newWorldPosition.x = transform.position.x;
      newWorldPosition.z = transform.position.z;
      transform.position = newWorldPosition;
      
      break;

    case VerticalPosition.bottom:
      ScreenPositionEdge = camera.WorldToScreenPoint(new Vector3(transform.position.x, gfx.bounds.min.y, transform.position.z));
      // Same as the left case, measured from the bottom of the screen.
      ScreenPositionCenter.y += -ScreenPositionEdge.y + pixelsFromTopOrBottomEdge; 

      newWorldPosition = camera.ScreenToWorldPoint(ScreenPositionCenter);
      newWorldPosition.x = transform.position.x;
      newWorldPosition.z = transform.position.z;
      transform.position = newWorldPosition;

      break;
    }

    // The renderer is disabled only after its bounds have been used to place the object.
    if (turnOfRenderer) {
      gfx.enabled = false;
    }
  }
}
