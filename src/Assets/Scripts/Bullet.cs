/*
 * Projectile that gets its launch impulse once, on its first Update, pushed along the line from
 * the Fire origin through its spawn position. It is destroyed after five collisions or once it is
 * more than 25 units from the hero, and it keeps GameController.bullets in sync through Start and
 * OnDestroy.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public int remaningBounce = 5;

    /// <summary>
    /// Read by Enemy on death to decide whether the kill counts for the player.
    /// </summary>
    public bool player;
    private float dificoulty;

    public float force;

    bool firstUpdate = true;

    private Vector3 from = Vector3.zero;

    public void Fire(Vector3 from, bool player, float dificoulty)
    {
        this.dificoulty = dificoulty;
        this.player = player;
        this.from = from;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        remaningBounce--;
        SoundManager.instance.PlaySoundBallBounce(collision.contacts[0].point);

        if (remaningBounce <= 0)
            Destroy(gameObject);
    }

    // Use this for initialization
    void Start () {
        GameController.instance.bullets.Add(this);
	}

    public void OnDestroy()
    {
        GameController.instance.bullets.Remove(this);
    }

	// Update is called once per frame
	void Update () {

        if (firstUpdate)
        {
            firstUpdate = false;

            SoundManager.instance.PlaySoundShoot(transform.position);
            // Strength runs from force/2 at dificoulty 0 to force at 1, then is scaled by the
            // BackCheck fraction with a floor of 0.1: force 100, dificoulty 0.5 and fraction 0.4
            // give 75 × 0.4 = 30.
            rigidbody2D.AddForce((transform.position - from).normalized * 
                (force/2f + (force/2f) * dificoulty) * Mathf.Max(0.1f, BackCheck.instance.CheckMySpeedPercent(renderer)));
        }

        if (Vector2.Distance(GameController.instance.hero.transform.position, transform.position) > 25)
            Destroy(gameObject);
	}
}
