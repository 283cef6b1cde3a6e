/*
 * Keeps the area around the probe transforms covered with background tiles. Each frame every probe
 * casts a ray into the Background layer, and where nothing is hit a tile is instantiated on a
 * 30-unit grid at depth 120. Tiles are tracked in elements, and one tile farther than 100 units
 * from the hero is destroyed per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackGroundController : MonoBehaviour {

    public Transform BackgroundElement;
    public List<BackgroundElement> elements;
    public List<Transform> pointsToCheck;

	// Use this for initialization
	void Awake () {
	}

	void Start () {
	}

    void CreateBackgroundAtPoint(Vector2 point)
    {
        int offsetx = 0;
        int offsety = 0;

        if (point.x < 0)
            offsetx = -15;
        if (point.x >= 0)
            offsetx = 15;

        if (point.y < 0)
            offsety = -15;
        if (point.y >= 0)
            offsety = 15;

        // Adding ±15 before the division rounds to the nearest multiple of 30, half away from
        // zero: x 44 gives 59/30 = 1, so 30; x 45 gives 60/30 = 2, so 60; x -37 gives -52/30 = -1,
        // so -30.
        Vector3 pos = new Vector3(RoundToNearest((int)point.x + offsetx, 30) * 30, RoundToNearest((int)point.y + offsety, 30) * 30, 120);

        Transform elementTrans = Instantiate(BackgroundElement, pos, Quaternion.identity) as Transform;
        elements.Add(elementTrans.GetComponent<BackgroundElement>());
        elementTrans.parent = this.transform;
    }

    int RoundToNearest(int value, int round)
    {
        // Integer division that truncates toward zero; the caller multiplies the result back by
        // 30.
        return value / round;
    }

    // Update is called once per frame
	void Update () {

        //for each point
        foreach (Transform item in pointsToCheck)
        {
            //if no bg element there
            RaycastHit2D hit = Physics2D.Raycast(item.position, Vector3.forward, 1000, 1<<LayerMask.NameToLayer("Background"));
            if(hit.collider == null)
            {
                //then spawn new object with random characteristic
                CreateBackgroundAtPoint(item.position);
            }
        }

        BackgroundElement element = null;
        //if any element is too far you should remove it, destroy it
        foreach (var item in elements)
        {
            if(Vector2.Distance(GameController.instance.hero.transform.position, item.transform.position) > 100)
            {
                element = item;
                break;
            }
        }

        // The far tile is removed after the loop, so elements is never changed while it is being
        // enumerated.
        if(element != null)
        {
            elements.Remove(element);
            Destroy(element.gameObject);
        }
	}
}
