/*
 * Exposes the most recently enabled instance and picks random points in a rectangle bounded by its
 * Left, Right, Back and Front children.
 */
using UnityEngine;

public class TargetArea : MonoBehaviour {

	public Transform globalParent;

	private Transform front;
	private Transform bottom;
	private Transform left;
	private Transform right;

	public static TargetArea Instance { get; private set; }

	void OnEnable () {
		Instance = this;

		front 	= transform.FindChild("Front").transform;
		bottom 	= transform.FindChild("Back").transform;
		left 	= transform.FindChild("Left").transform;
		right 	= transform.FindChild("Right").transform;
    }

    public Vector2 WorldRandomPositionInsideArea()
	{
		// The children's local x and y give the bounds, with the child named Back as the lower y
		// bound, and globalParent's world position is added as an offset.
		float x = Random.Range(left.localPosition.x, right.localPosition.x);
		float y = Random.Range(bottom.localPosition.y, front.localPosition.y);

		return new Vector2(x + globalParent.transform.position.x, y + globalParent.transform.position.y);
	}
}
