/*
 * Spawns blood effects on request through a static instance that Awake sets. SpawnNewBlood
 * attaches a copy of one prefab to a given transform. SpawnBlood places a random splash prefab,
 * tints it from one of three four-colour palettes, scales and rotates it at random, then starts
 * FadeOut, which fades and destroys it 18 seconds later.
 */
using UnityEngine;
using System.Collections;

public class BloodSpawner : MonoBehaviour {

    /// <summary>
    /// Awake assigns this, so the last BloodSpawner to wake is the one callers reach.
    /// </summary>
    static public BloodSpawner instance;
    public GameObject[] rozbryzgi;
    public Transform newBlood;

    SpriteRenderer spriteRenderer;

    /// <summary>
    /// Every palette entry uses alpha 0.8, so splashes are slightly see-through until FadeOut takes
    /// them to zero.
    /// </summary>
    Color[] greens = new Color[] { 
        new Color(102.0f / 255.0f, 149.0f / 255.0f, 6.0f / 255.0f, 0.8f),
        new Color(94.0f / 255.0f, 134.0f / 255.0f, 7.0f / 255.0f, 0.8f),
        new Color(74.0f / 255.0f, 94.0f / 255.0f, 21.0f / 255.0f, 0.8f),
        new Color(71.0f / 255.0f, 94.0f / 255.0f, 21.0f / 255.0f, 0.8f)
    };

    Color[] reds = new Color[] { 
        new Color(218.0f / 255.0f, 10.0f / 255.0f, 27.0f / 255.0f, 0.8f),
        new Color(187.0f / 255.0f, 19.0f / 255.0f, 32.0f / 255.0f, 0.8f),
        new Color(255.0f / 255.0f, 67.0f / 255.0f, 67.0f / 255.0f, 0.8f),
        new Color(232.0f / 255.0f, 63.0f / 255.0f, 63.0f / 255.0f, 0.8f)
    };

    Color[] blues = new Color[] { 
        new Color(67.0f / 255.0f, 97.0f / 255.0f, 255.0f / 255.0f, 0.8f),
        new Color(50.0f / 255.0f, 86.0f / 255.0f, 237.0f / 255.0f, 0.8f),
        new Color(29.0f / 255.0f, 75.0f / 255.0f, 220.0f / 255.0f, 0.8f),
        new Color(10.0f / 255.0f, 60.0f / 255.0f, 220.0f / 255.0f, 0.8f)
    };

    public enum RozbryzgColour
    {
        green,
        red,
        blue
    }

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
	
	}
	
    public void SpawnNewBlood(Transform bleedingObject)
    {
        Transform temp = Instantiate(newBlood, bleedingObject.position, Quaternion.identity) as Transform;
        // Parenting makes the new blood follow the bleeding object as it moves.
        temp.parent = bleedingObject;
    }

	// Update is called once per frame
	void Update () {
	}

    public void SpawnBlood(RozbryzgColour rozbryzgColour, Vector3 position)
    {
        GameObject rozbryz = Instantiate(rozbryzgi[Random.Range(0, rozbryzgi.Length)], position, Quaternion.identity) as GameObject;
        switch (rozbryzgColour)
        {
            case RozbryzgColour.red:
                // The spawned prefab needs a SpriteRenderer for the tint to apply; the field only
                // holds it for this call.
                spriteRenderer = rozbryz.GetComponent<SpriteRenderer>();
                spriteRenderer.color = reds[Random.Range(0, reds.Length)];
                break;
            case RozbryzgColour.green:
                spriteRenderer = rozbryz.GetComponent<SpriteRenderer>();
                spriteRenderer.color = greens[Random.Range(0, greens.Length)];
                break;
            case RozbryzgColour.blue:
                spriteRenderer = rozbryz.GetComponent<SpriteRenderer>();
                spriteRenderer.color = blues[Random.Range(0, blues.Length)];
                break;
        }
        // x and y scale are chosen separately, so splashes can be uneven, reaching size over one
        // second.
        iTween.ScaleTo(rozbryz, new Vector3(Random.Range(0.7f, 1f), Random.Range(0.7f, 1f), 1), 1f);
        rozbryz.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0.0f, 360f)));
        StartCoroutine(FadeOut(rozbryz));
    }

    IEnumerator FadeOut(GameObject blood)
    {
        // A splash stays fully visible for 15 s, fades over 3 s, then is destroyed.
        yield return new  WaitForSeconds(15);
        iTween.FadeTo(blood, 0f, 3f);
        yield return new WaitForSeconds(3);
        Destroy(blood);
    }
}
