using UnityEngine;

public class UpdatePoints : MonoBehaviour {
  public TextMesh textComponent;

	// Update is called once per frame
	void Update () {
    // Points are recalculated and drawn only while not paused, so the display freezes during a
    // pause.
    if (!GameCommunication.paused) {
      GameController.instance.CalcualtePoints();
      textComponent.text = GameController.instance.points.ToString();
    }
	}
}
