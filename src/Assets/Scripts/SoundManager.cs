/*
 * Plays one-shot sounds and switches between menu and game music. Each PlaySound method passes a
 * clip to SpawnSound, which creates a temporary object with an AudioSource at the given position,
 * starts it and tracks it in sounds. Update destroys at most one finished source per frame.
 * GameStart and GameEnd swap the two music tracks, and musicON decides whether the incoming track
 * plays.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

  /// <summary>
  /// Assigned in Awake; if several managers exist, the last one to wake wins.
  /// </summary>
  public static SoundManager instance;

  public AudioSource music;
  public AudioSource musicMenu;
  public bool musicON = true;

  public List<AudioSource> sounds;

  // structure

  public AudioClip angry;
  public AudioClip death;
  public AudioClip haha;
  public AudioClip obstacleBump;
  public AudioClip suprised;
  public AudioClip walk;


  // tower sounds
  public AudioClip shoot;
  public AudioClip ballDrop;
  public AudioClip wink;
  public AudioClip swoosh;

  //other obstacle sounds

  public AudioClip jupi;
  public AudioClip laught;
  public AudioClip scared;
  public AudioClip scream;
  public AudioClip suprised2;
  public AudioClip ups;
  public AudioClip beforeShoot;

  public AudioClip collectHearth;
  public AudioClip collectPoint;

  /// <summary>
  /// Affects only the menu track; the flag also takes effect for game music at the next GameStart.
  /// </summary>
  public void MusicOn() {
    Debug.Log("Music Play");
    musicMenu.Play();
    musicON = true;
  }

  public void MusicOff() {
    Debug.Log("Music Stop");
    musicMenu.Stop();
    musicON = false;
  }

  //colect

  public void PlaySoundCollectPoint(Vector2 position) {
    SpawnSound(collectPoint, position);
  }

  public void PlaySoundCollectHearth(Vector2 position) {
    SpawnSound(collectHearth, position);
  }

  //towers

  public void PlaySoundSwoosh(Vector2 position) {
    SpawnSound(swoosh, position);
  } 

  //obstacles

  public void PlaySoundObstacleBeforeShoot(Vector2 position) {
    SpawnSound(beforeShoot, position);
  }

  public void PlaySoundObstacleJupi(Vector2 position) {
    SpawnSound(jupi, position);
  }

  public void PlaySoundObstacleLaught(Vector2 position) {
    SpawnSound(laught, position);
  }

  public void PlaySoundObstacleScared(Vector2 position) {
    SpawnSound(scared, position);
  }

  public void PlaySoundObstacleScream(Vector2 position) {
    SpawnSound(scream, position);
  }

  public void PlaySoundObstacleSuprised2(Vector2 position) {
    SpawnSound(suprised2, position);
  }

  public void PlaySoundObstacleUps(Vector2 position) {
    SpawnSound(ups, position);
  }

  // structure

  public void PlaySoundObstacleBump(Vector2 position) {
    SpawnSound(obstacleBump, position);
  }

  // methods

  public void PlaySoundAngry(Vector2 position) {
    SpawnSound(angry, position);
  }

  public void PlaySoundDeath(Vector2 position) {
    SpawnSound(death, position);
  }

  public void PlaySoundHaHa(Vector2 position) {
    SpawnSound(haha, position);
  }

  public void PlaySoundSuprised(Vector2 position) {
    SpawnSound(suprised, position);
  }

  public void PlaySoundWalk(Vector2 position) {
    SpawnSound(walk, position);
  }

  // tower methods

  public void PlaySoundShoot(Vector2 position) {
    SpawnSound(shoot, position);
  }

  public void PlaySoundBallDrop(Vector2 position) {
    SpawnSound(ballDrop, position);
  }

  /// <summary>
  /// The bounce sound uses the wink clip.
  /// </summary>
  public void PlaySoundBallBounce(Vector2 position) {
    SpawnSound(wink, position);
  }

  /// <summary>
  /// Uses the same swoosh clip as PlaySoundSwoosh.
  /// </summary>
  public void PlaySoundDash(Vector2 position) {
    SpawnSound(swoosh, position);
  }

  // capability methods

  public void SpawnSound(AudioClip clip, Vector2 position) {
    // The Vector2 position becomes a Vector3 with z 0, and the object stays alive until Update
    // finds the source stopped.
    GameObject child = new GameObject();
    child.transform.position = position;

    AudioSource source = child.AddComponent<AudioSource>();
    source.clip = clip;
    source.maxDistance = 30;
    source.Play();

    sounds.Add(source);
  }

  void Awake () {
    instance = this;
    sounds = new List<AudioSource>();

    // Starts menu music at load when the game music source is assigned; musicON is not checked
    // here.
    if (music) {
      musicMenu.Play();
    }
  }

  void PlayMenuMusic () {
    if (musicON) {
      musicMenu.Play();
    }

    // Game music is always stopped, even when musicON is false.
    music.Stop();
  }

  void PlayGameMusic () {
    if (musicON) {
      music.Play();
    }

    musicMenu.Stop();
  }

  void Start () {
    // Subscribes in Start and unsubscribes in OnDestroy, because the static events would otherwise
    // call into a destroyed manager.
    GameCommunication.GameStart += PlayGameMusic;
    GameCommunication.GameEnd += PlayMenuMusic;
  }

  void OnDestroy () {
    GameCommunication.GameStart -= PlayGameMusic;
    GameCommunication.GameEnd -= PlayMenuMusic;
  }

  // Update is called once per frame
  void Update () {
    // remove done sounds

    AudioSource toRemove = null;

    // Only one source is removed per frame, because removing from the list inside the foreach
    // would throw. Bursts of sounds are therefore cleaned up over several frames.
    foreach (var item in sounds) {
      if (!item.isPlaying) {
        toRemove = item;
        break;
      }
    }

    if (toRemove != null) {
      sounds.Remove(toRemove);
      Destroy(toRemove.gameObject);
    }
  }
}
