/*
 * Every three seconds the enemy picks a move mode and a random direction, then blends that
 * steering with a decaying knockback force. It turns its back part toward the hero plus a random
 * aim offset and fires whenever its cooldown has passed. Movement, knockback and fire rate all
 * shrink with the BackCheck fraction at its position. Bullets and obstacles knock it back, and
 * only bullets cost health. On death it spawns an effect and a coin. It stays in
 * GameController.enemies from Start to OnDestroy.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public AnimationController animController;

    public float maxHealth = 10;
    public float currentHealth = 10;

    public float speed = 1;
    public float rotationSpeed = 5;
    public float collisionDrag = 0.5f;
    public float collisionForce = 15;
    public float fireDelay = 0.3f;
    /// <summary>
    /// Starting at float.MinValue makes the cooldown test pass on the first Update, so a new enemy
    /// fires at once; lastMoveChange works the same way for the first move choice.
    /// </summary>
    private float lastFireTime = float.MinValue;

    public enum MoveMode { MOVE_TO_PLAYER, MOVE_RANDOM }

    private MoveMode moveMode;
    public Renderer myRenderer;
    public Transform bulletSpawner;
    public Transform bulletPrefab;
    public Transform back;
    public Transform dieAnim;

    private float lastMoveChange = float.MinValue;
    private Vector2 randomMoveVector = Vector2.zero;

    private Vector2 force = Vector2.zero;

    private Vector3 randomNextShootMod = Vector3.zero;

    private float slowedDown = 1;

    // Use this for initialization
    void Start()
    {
        GameController.instance.enemies.Add(this);
        currentHealth = maxHealth;
    }

    // Update is called once per frame
    void Update()
    {
        slowedDown = Mathf.Max(0.1f, BackCheck.instance.CheckMySpeedPercent(myRenderer));

        if (lastMoveChange + 3 < Time.time)
        {
            lastMoveChange = Time.time;
            // The int overload of Random.Range excludes its upper bound, so this picks any one of
            // the MoveMode values.
            moveMode = (MoveMode)Random.Range(0, System.Enum.GetNames(typeof(MoveMode)).Length);
            randomMoveVector = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        }

        //drag
        force -= force * collisionDrag * Time.deltaTime;
        if (force.magnitude < 0.1f)
            force = Vector2.zero;

        //zatrzymanie przeciwnika do debugowania
        if (Input.GetKey(KeyCode.Space))
        {
            rigidbody2D.velocity = Vector2.zero + force;
        }
        else
        {
            Vector2 aimedMoveVector = Vector2.zero;
            if (moveMode == MoveMode.MOVE_TO_PLAYER)
            {
                aimedMoveVector = (GameController.instance.hero.transform.position - transform.position);
            }
            else if (moveMode == MoveMode.MOVE_RANDOM)
            {
                aimedMoveVector = randomMoveVector;
            }

            aimedMoveVector.Normalize();
            // Steering is a unit vector scaled by speed and deltaTime, with the knockback added on
            // top; both are multiplied by slowedDown.
            rigidbody2D.velocity = aimedMoveVector.normalized * Time.deltaTime * (speed * slowedDown) + force * slowedDown;
        }

        animController.SetRotation(bulletSpawner.transform.position - transform.position);
        var rotation = Quaternion.LookRotation(GameController.instance.hero.transform.position + randomNextShootMod - transform.position, Vector3.forward);
        // Turns at most rotationSpeed degrees per frame toward the hero plus the offset chosen at
        // the last shot.
        back.transform.rotation = Quaternion.RotateTowards(back.transform.rotation, rotation, rotationSpeed);

        TryFire();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Bullet"))
        {
            animController.PlayHitAnim();
            currentHealth--;
            BloodSpawner.instance.SpawnNewBlood(transform);
            SoundManager.instance.PlaySoundObstacleBump(transform.position);
            AddForce(((Vector2)transform.position - collision.contacts[0].point).normalized * collisionForce);

            if (currentHealth <= 0)
                Death(collision.collider.gameObject.GetComponent<Bullet>().player);
        }
        else if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Obstacle"))
        {
            animController.PlayHitAnim();
            SoundManager.instance.PlaySoundObstacleBump(transform.position);
            AddForce(((Vector2)transform.position - collision.contacts[0].point).normalized * collisionForce);
            // Obstacles do no damage, so this is true only when health was already zero or less.
            if (currentHealth <= 0)
                Death(false);
        }
    }

    public void DamageTaken()
    {
    }

    public void OnDestroy()
    {
        GameController.instance.enemies.Remove(this);
    }

    public void Death(bool player)
    {
        Instantiate(dieAnim, transform.position, Quaternion.identity);
        if (player)
            GameController.instance.enemiesKilled++;
        Instantiate(GameController.instance.coinPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public void AddForce(Vector2 value)
    {
        force += value;
    }

    public void Fire()
    {
        randomNextShootMod = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f), transform.position.z);

        Transform bulletTrans = Instantiate(bulletPrefab, bulletSpawner.transform.position, Quaternion.identity) as Transform;
        // Bullets receive 1 minus the difficulty, so their strength grows from half to full force
        // over the first minute.
        bulletTrans.GetComponent<Bullet>().Fire(transform.position, false, 1 - GameCommunication.GetDificulty());
    }

    public void TryFire()
    {
        // The wait is fireDelay/slowedDown plus 0.7 × difficulty: fireDelay 0.3 and slowedDown 0.5
        // give 0.6 + 0.7 = 1.3 s at game start and 0.6 s after one minute.
        if (lastFireTime + fireDelay / slowedDown + GameCommunication.GetDificulty() * 0.7f < Time.time)
        {
            // Storing a time up to one second ahead adds a random extra delay before the next
            // shot.
            lastFireTime = Time.time + Random.Range(0f, 1f);
            Fire();
        }
    }
}
