/*
 * Drives a character's legacy Animation component and two materials. Start puts the four walk
 * clips and the hit clip on separate layers, sets the walk and blabla clips to loop and blends in
 * the walk clips, whose weights SetRotation then sets each call from a direction vector. One
 * coroutine swaps the face texture every few seconds and, for the player, may play a sound. The
 * other fades in, holds and fades out a random text texture once Talk is called, then calls Talk
 * again after a random pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationController : MonoBehaviour
{
    public Material textMaterial;
    public Material smileMaterial;

    public List<Texture2D> textTextures;
    public List<Texture2D> faceTextures;

    /// <summary>
    /// Same white with zero alpha, so fading between the two colours only changes transparency.
    /// </summary>
    Color textOffColor = new Color(1, 1, 1, 0);
    Color textOnColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// Guards Talk so only one TalkCoroutine runs at a time; TalkCoroutine clears it when its
    /// display ends.
    /// </summary>
    private bool talk;

    public bool player;

    public Transform bone;
    public Transform LBlink;
    public Transform RBlink;


    void Start()
    {
        StartCoroutine("SetRandomFace");

        // Layer 2 is above the walk layer 0, so a blended hit takes weight before the walk clips
        // do.
        animation["hit"].layer = 2;

        animation["blablaRight"].layer = 0;
        animation["blablaLeft"].layer = 0;
        animation["blablaBack"].layer = 0;
        animation["blablaFront"].layer = 0;

        animation["blablaRight"].wrapMode = WrapMode.Loop;
        animation["blablaLeft"].wrapMode = WrapMode.Loop;
        animation["blablaBack"].wrapMode = WrapMode.Loop;
        animation["blablaFront"].wrapMode = WrapMode.Loop;

        animation["walkRight"].layer = 0;
        animation["walkLeft"].layer = 0;
        animation["walkBack"].layer = 0;
        animation["walkFront"].layer = 0;

        animation["walkRight"].wrapMode = WrapMode.Loop;
        animation["walkLeft"].wrapMode = WrapMode.Loop;
        animation["walkBack"].wrapMode = WrapMode.Loop;
        animation["walkFront"].wrapMode = WrapMode.Loop;

        animation.Play();

        // Blend with no weight argument fades each clip toward full weight; SetRotation then sets
        // the real weights.
        animation.Blend("walkRight");
        animation.Blend("walkLeft");
        animation.Blend("walkBack");
        animation.Blend("walkFront");
    }

    public void PlayHitAnim()
    {
        animation.Blend("hit");
    }

    /// <summary>
    /// Each axis is split into two non-negative weights by sign, e.g. (0.5, -0.8) gives walkRight
    /// 0.5, walkLeft 0, walkFront 0 and walkBack 0.8.
    /// </summary>
    public void SetRotation(Vector2 weights)
    {
        animation["walkLeft"].weight = Mathf.Max(0, -weights.x);
        animation["walkRight"].weight = Mathf.Max(0, weights.x);

        animation["walkFront"].weight = Mathf.Max(0, weights.y);
        animation["walkBack"].weight = Mathf.Max(0, -weights.y);
    }

    public void Talk()
    {
        if (!talk)
        {
            talk = true;
            StartCoroutine("TalkCoroutine");
        }
    }

    /// <summary>
    /// Runs for 3 seconds. Over the first third of a second alpha rises at three times elapsed
    /// time, e.g. 0.3 at 0.1 s. After 2.5 s it falls the same way. Color.Lerp clamps its factor, so
    /// the text is fully clear by about 2.83 s.
    /// </summary>
    public IEnumerator TalkCoroutine()
    {
        float startTime = Time.time;
        textMaterial.mainTexture = textTextures[Random.Range(0, textTextures.Count)];
        while (startTime + 3.0f > Time.time)
        {
            if (Time.time - startTime < 1.0f / 3.0f)
            {
                textMaterial.color = Color.Lerp(textOffColor, textOnColor, (Time.time - startTime) * 3.0f);
            }
            if (Time.time - startTime > 2.5)
            {
                textMaterial.color = Color.Lerp(textOnColor, textOffColor, (Time.time - startTime - 2.5f) * 3.0f);
            }
            yield return new WaitForEndOfFrame();
        }
        talk = false;
        yield return new WaitForSeconds(Random.Range(0.0f, 10.0f));
        // With talk now false, this restarts the cycle, so one call to Talk keeps the text showing
        // again and again.
        Talk();
    }

    public IEnumerator SetRandomFace()
    {
        while (true)
        {
            // The upper bound is exclusive, so rnd is a valid index into faceTextures. Values with
            // an empty case or no case play no sound.
            int rnd = Random.Range(0, faceTextures.Count);
            if (player)
            {
                switch (rnd)
                {
                    case (0): break;
                    case (1): SoundManager.instance.PlaySoundObstacleJupi(transform.position); break;
                    case (2): SoundManager.instance.PlaySoundObstacleLaught(transform.position); break;
                    case (3): break;
                    case (4): break;
                    case (5): SoundManager.instance.PlaySoundObstacleSuprised2(transform.position); break;
                    case (6): SoundManager.instance.PlaySoundSuprised(transform.position); break;
                    case (7): break;
                    case (8): break;
                    case (9): break;
                    case (10): break;
                    case (11): SoundManager.instance.PlaySoundAngry(transform.position); break;
                    case (12): SoundManager.instance.PlaySoundObstacleScream(transform.position); break;
                    case (13): SoundManager.instance.PlaySoundObstacleScared(transform.position); break;
                    case (14): break;
                }
            }
            smileMaterial.mainTexture = faceTextures[rnd];
            // The next face comes after 3 to 10 seconds.
            yield return new WaitForSeconds(Random.Range(3.0f, 10.0f));
        }
    }
}
