/*
 * Drives a single obstacle body. It registers in GameController's obstacle list on Start, is
 * pushed toward the hero by MoveInWorldSpace, and destroys itself once it is farther than
 * distanceToDestroy from the hero. Across a pause it keeps its velocity by saving it on GamePause
 * and writing it back on GameUnpause, and OnDestroy undoes both the event hookups and the list
 * entry.
 */
using UnityEngine;

public class ObstacleObject : MonoBehaviour
{
    private Rigidbody2D _body2D;

    public Rigidbody2D Body2D
    {
        get { return _body2D; }
    }

    public float distanceToDestroy = 10f;
    private Vector2 savedVelocity = Vector2.zero;

    public void Start()
    {
        GameController.instance.obstacles.Add(this);
    }
    
    
    private void OnEnable()
    {
        GameCommunication.GamePause += HandleGamePause;
        GameCommunication.GameUnpause += HandleGameUnpause;
        _body2D = rigidbody2D;
    }

    private void OnDestroy()
    {
        GameCommunication.GamePause -= HandleGamePause;
        GameCommunication.GameUnpause -= HandleGameUnpause;
        GameController.instance.obstacles.Remove(this);
    }

    private void FixedUpdate()
    {
        if (Vector2.Distance(this._body2D.transform.position, GameController.instance.hero.transform.position) >
            distanceToDestroy)
        {
            Object.Destroy(this.gameObject);
        }
    }

    public void MoveInWorldSpace(float force)
    {
        
        Vector3 distance = this._body2D.transform.position - GameController.instance.hero.transform.position;
        
        // Scaling by mass cancels the mass division inside AddForce, so every obstacle gets the
        // same acceleration for a given force, whatever its mass.
        _body2D.AddForce(-distance.normalized * force * _body2D.mass);

        // Parsed as (force / 2) * random, so with force 2 the spin is between 0 and 1.
        _body2D.angularVelocity = force / 2*  Random.Range(0f,1f);

    }

    private void HandleGamePause()
    {
        savedVelocity = _body2D.velocity;
    }

    private void HandleGameUnpause()
    {
        _body2D.velocity = savedVelocity;
    }
}
