/*
 * Lists power-up kinds: NONE is -1, COIN 0, HEALTH 1.
 */
using UnityEngine;

public enum PowerUpType {NONE = -1,COIN, HEALTH, UNLIMITED_DASH = 3, USE_THE_FORCE_LUKE = 6}
