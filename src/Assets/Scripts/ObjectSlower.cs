/*
 * Scales a rigidbody's motion each frame by a speed multiplier from BackCheck.CheckMySpeedPercent,
 * tints the material between min and max by that multiplier, and caps the speed at maxSpeed.
 * previousVelocity stores the velocity Update left behind, so a collision can pick out the change
 * it caused and rescale it. AddForce keeps that baseline in step with pushes.
 */
using UnityEngine;

public class ObjectSlower : MonoBehaviour {
	private float maxSpeed = 5f;

	public Color min = new Color(0.023529412f, 0.0627451f, 0.10980392f, 0.88235295f);
	public Color max = new Color(0.40392157f, 0f, 0.03137255f, 0.88235295f);

	private bool firsUpdate = true;
	[HideInInspector]
	public float previousSpeedMultiplier = 1f;
	[HideInInspector]
	public Vector2 previousVelocity = Vector2.zero;

	// Use this for initialization
	void Start () {
	
	}

	public void OnCollisionEnter2D (Collision2D collision)
	{
		ObjectSlower slowed = collision.collider.GetComponent<ObjectSlower>();
		float slowedPreviousSpeed = 1f;

		if (slowed != null) {
			slowedPreviousSpeed = slowed.previousSpeedMultiplier;
		}
			
		// surplus is the velocity change since the last Update, which is taken to come from this
		// collision. It is rescaled by 1 over the fourth root of this object's multiplier and by
		// the other object's multiplier squared (1 if it has no ObjectSlower). For example, own
		// 0.0625 and other 0.5 give 2 × 0.25 = 0.5.
		Vector2 surplus = rigidbody2D.velocity - previousVelocity;
		rigidbody2D.velocity -= surplus;

		surplus *= (1 / Mathf.Sqrt(Mathf.Sqrt(previousSpeedMultiplier))) * slowedPreviousSpeed * slowedPreviousSpeed;
		rigidbody2D.velocity += surplus;
	}

	public void AddForce (Vector2 force) {
		// The push also goes into previousVelocity so that a later collision does not count it as
		// surplus.
		previousVelocity += force * previousSpeedMultiplier;
		rigidbody2D.velocity += force * previousSpeedMultiplier;
	}

	public void SwitchColor(float value) {
		Color newValue = Color.Lerp(min, max, value);

		renderer.material.color = newValue;
	}

	// Update is called once per frame
	void Update () {
		if (firsUpdate) {
			firsUpdate = false;
			previousVelocity += rigidbody2D.velocity;
		}

		// The floor of 0.1 keeps the ratio below from dividing by zero and from freezing the body
		// for good.
		float newSpeedMultiplier = Mathf.Max(0.1f, BackCheck.instance.CheckMySpeedPercent(renderer));

		SwitchColor(newSpeedMultiplier);

		// The ratio undoes the old scale and applies the new one: going from 1 to 0.5 halves the
		// velocity, and going back to 1 doubles it again.
		rigidbody2D.velocity *= newSpeedMultiplier / previousSpeedMultiplier;
		rigidbody2D.angularVelocity *= newSpeedMultiplier / previousSpeedMultiplier;

		if (rigidbody2D.velocity.magnitude > maxSpeed) {
			rigidbody2D.velocity = rigidbody2D.velocity.normalized * maxSpeed;
		}

		previousSpeedMultiplier = newSpeedMultiplier;
		previousVelocity = rigidbody2D.velocity;
	}
}
