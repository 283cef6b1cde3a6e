/*
 * Drives the player: each frame Update sets the rigidbody velocity from one of three modes
 * (standing still while Space is held, dashing toward the mouse, or WASD walking), then adds a
 * knockback vector that decays over time. It also turns the back transform toward the mouse and
 * fires on a cooldown. Collisions award points, take damage and push the hero back. LoseLive
 * reports health to the menu and raises the game-end event at zero. The hero's renderers are
 * hidden on game end and shown on game start.
 */
using UnityEngine;

public class Hero : MonoBehaviour {
  public Renderer myRenderer;
  public Renderer weaponRenderer;
  public Renderer shadowRenderer;
  public Transform bulletSpawner;
  public Transform bulletPrefab;
  public Transform dieAnimation;
  public Transform back;
  public AnimationController animController;

  public float maxHealth = 10f;
  public float currentHealth = 10f;
  public float speed = 1f;
  public float rotationSpeed = 5f;
  public float collisionDrag = 0.5f;
  public float collisionForce = 15f;
  public float dashMultiplier = 5f;
  public float dashDuration = 0.2f;
  public float dashDelay = 1f;
  /// <summary>
  /// Starting at float.MinValue lets the first dash succeed at once, because MinValue plus the
  /// delay is still below any Time.time.
  /// </summary>
  private float lastDashTime = float.MinValue;

  public float fireDelay = 0.3f;
  private float lastFireTime = float.MinValue;

  /// <summary>
  /// Knockback accumulated through AddForce; Update adds it on top of every movement mode and lets
  /// it decay.
  /// </summary>
  private Vector2 force = Vector2.zero;

  /// <summary>
  /// The events are static, so OnDestroy removes these handlers; otherwise the event would keep
  /// calling a destroyed hero.
  /// </summary>
  void Awake () {
    GameCommunication.GameEnd += GameCommunication_GameEnd;
    GameCommunication.GameStart += GameCommunication_GameStart;
  }

  void OnDestroy () {
    GameCommunication.GameEnd -= GameCommunication_GameEnd;
    GameCommunication.GameStart -= GameCommunication_GameStart;
  }

  void GameCommunication_GameEnd ()
  {
    weaponRenderer.enabled = false;
    myRenderer.enabled = false;
    shadowRenderer.enabled = false;
  }

  void GameCommunication_GameStart ()
  {
    weaponRenderer.enabled = true;
    myRenderer.enabled = true;
    shadowRenderer.enabled = true;
  }
	
  void Start () {
    animController.Talk();
    // Overrides whatever currentHealth was set in the inspector, so every run starts at full
    // health.
    currentHealth = maxHealth;
  }

  public void LoseLive(int value) {
    animController.PlayHitAnim();
    currentHealth -= value;
    // The menu receives the health truncated to int; for example, 10 minus one hit shows 9.
    MenuScript.instance.SetLifes((int)currentHealth);

    if (currentHealth <= 0) {
      Instantiate(dieAnimation, transform.position, Quaternion.identity);
      SoundManager.instance.PlaySoundDeath(transform.position);
      GameCommunication.CallGameEnd();
    }
  }

  void OnCollisionEnter2D(Collision2D collision) {
    if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Coin")) {
      GameController.instance.points += 1;
    } else if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Bullet")) {
      LoseLive(1);

      BloodSpawner.instance.SpawnNewBlood(transform);
      SoundManager.instance.PlaySoundObstacleBump(transform.position);
      // The push points from the first contact point to the hero's centre, scaled to
      // collisionForce (15 units by default).
      AddForce(((Vector2)transform.position - collision.contacts[0].point).normalized * collisionForce);
    }  else if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Obstacle")) {
    SoundManager.instance.PlaySoundObstacleBump(transform.position);
    AddForce(((Vector2)transform.position - collision.contacts[0].point).normalized * collisionForce);
  }
}

  public void AddForce(Vector2 value) {
    force += value;
  }

  public void Fire() {
    Transform bullet = Instantiate(bulletPrefab, bulletSpawner.transform.position, Quaternion.identity) as Transform;
    bullet.GetComponent<Bullet>().Fire(transform.position, true, 1);
  }

  /// <summary>
  /// Only records the start time and plays the sound; the dash motion itself happens in Update
  /// while Time.time stays under lastDashTime + dashDuration. For example, a dash at t=2 moves fast
  /// until 2.2 and allows the next dash after t=3.
  /// </summary>
  public void TryDash() {
    if (lastDashTime + dashDelay < Time.time) {
      SoundManager.instance.PlaySoundDash(transform.position);
      lastDashTime = Time.time;
    }
  }

  public void TryFire() {
    // Limits fire to at most one shot per fireDelay; holding the button at the default 0.3 gives
    // about three shots a second.
    if (lastFireTime + fireDelay < Time.time) {
      lastFireTime = Time.time;
      Fire();
    }
  }

	// Update is called once per frame
	void Update () {
    // Dash input is ignored while paused, but a dash that has already started keeps running in the
    // code below.
    if (!GameCommunication.paused) {
      if (Input.GetMouseButtonDown(1)) {
        TryDash();
      }
    }

    // Update physic forces
    force -= force * collisionDrag * Time.deltaTime;
    // The decay removes collisionDrag of the force per second. With drag 0.5 and deltaTime 0.02
    // that is 1% per frame, and the force snaps to zero below 0.1.
    if (force.magnitude < 0.1f)
      force = Vector2.zero;

    Vector2 sideforce = Vector2.zero;

    // The Vector3 difference is converted to Vector2, which drops z; only its direction is used,
    // for the dash.
    sideforce = CameraFollow.instance.camera.ScreenToWorldPoint (Input.mousePosition) - transform.position;
      
    // Stand still while space is held
    if (Input.GetKey(KeyCode.Space)) {
      rigidbody2D.velocity = Vector2.zero + force;
    }
    // Dash towards the mouse
    else if (lastDashTime + dashDuration > Time.time) {
      rigidbody2D.velocity = sideforce.normalized * Time.deltaTime * speed * dashMultiplier + force;
      CameraFollow.instance.GetComponent<MotionBlur>().blurAmount = 0.8f;
    }
    else {
      // Process normal walking
      Vector2 inputForce = new Vector2();

      // While paused inputForce stays zero, so the hero moves only by knockback.
      if (!GameCommunication.paused) {
        if (Input.GetKey("a")) {
          inputForce -= Vector2.right;
        }
        if (Input.GetKey("w")) {
          inputForce+= Vector2.up;
        }    
        if (Input.GetKey("s")) {
            inputForce -= Vector2.up;
        }
        if (Input.GetKey("d")) {
          inputForce += Vector2.right;
        }
      }

      // Normalizing keeps diagonals from being faster: w+d gives (1,1), which becomes about
      // (0.707,0.707).
      inputForce.Normalize();

      rigidbody2D.velocity = inputForce.normalized * Time.deltaTime * speed + force;
      CameraFollow.instance.GetComponent<MotionBlur>().blurAmount = 0;
    }


    // The mouse point is put at the hero's own z so the look direction lies in the 2D plane.
    Quaternion correctRotation = Quaternion.LookRotation (new Vector3(CameraFollow.instance.camera.ScreenToWorldPoint(Input.mousePosition).x, CameraFollow.instance.camera.ScreenToWorldPoint(Input.mousePosition).y, transform.position.z)  - transform.position, Vector3.forward); 

    // The back turns at most rotationSpeed degrees per frame (5 by default) toward the mouse.
    back.transform.rotation = Quaternion.RotateTowards (back.transform.rotation, correctRotation, rotationSpeed);
    animController.SetRotation(bulletSpawner.transform.position - transform.position);

    // Fire if is not paused
    if (!GameCommunication.paused) {
      if (Input.GetMouseButton(0)) {
        TryFire();
      }
    }
	}
}
