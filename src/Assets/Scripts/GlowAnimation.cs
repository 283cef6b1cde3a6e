/*
 * Pulses two sprite layers. PingPong of the game time runs from 0 to 1 and back every two seconds.
 * Anim grows the bottom layer from 1 to 1.25 and the middle layer from 1 to 1.1, while both fade
 * between half and full alpha.
 */
using UnityEngine;

public class GlowAnimation : MonoBehaviour
{
    public Transform bot;
    public Transform mid;
    public SpriteRenderer botSprite;
    public SpriteRenderer midSprite;
    Color colorA = new Color(1, 1, 1, 0.5f);
    Color colorB = new Color(1, 1, 1, 1);

    Vector3 scaleA = new Vector3(1, 1, 1);
    Vector3 scaleB = new Vector3(1.1f, 1.1f, 1.1f);

    Vector3 scaleC = new Vector3(1, 1, 1);
    Vector3 scaleD = new Vector3(1.25f, 1.25f, 1.25f);

    // Use this for initialization
    void Start()
    {
    }

    public void Anim(float value)
    {
        bot.localScale = Vector3.Lerp(scaleC, scaleD, value);
        mid.localScale = Vector3.Lerp(scaleA, scaleB, value);

        botSprite.color = Color.Lerp(colorA, colorB, value);
        midSprite.color = Color.Lerp(colorA, colorB, value);
    }

    // Update is called once per frame
    void Update()
    {
        Anim(Mathf.PingPong(Time.time, 1));
    }
}
