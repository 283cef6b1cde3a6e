/*
 * Pickup that registers itself in GameController.coins while it exists. When the hero hits it, it
 * notifies PowerUpManager, counts a dot only when its type is NONE, activates its power-up type
 * and destroys itself.
 */
using UnityEngine;

public class BonusCoin : MonoBehaviour {

	public PowerUpType powerUpType = PowerUpType.NONE;

	public void Start () {
        GameController.instance.coins.Add(this);
    }

    public void OnDestroy()
    {
        GameController.instance.coins.Remove(this);
    }

	public void OnCollisionEnter2D(Collision2D collision)
	{
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Hero"))
        {
            PowerUpManager.Instance.CallPowerUpCollected();
            if (powerUpType == PowerUpType.NONE)
                GameController.instance.dotsGathered++;
            PowerUpManager.Instance.PowerUpActivated(powerUpType);
			Destroy(gameObject);
		}
	}
}
