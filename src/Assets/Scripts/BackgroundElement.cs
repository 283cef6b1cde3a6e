/*
 * Fills a background tile with 20 to 29 randomly chosen shape prefabs when it starts. Each shape
 * is placed at a random point inside the tile's renderer bounds, with a random rotation and x and
 * y scales picked independently between 0.5 and 2. Shapes are parented to the tile, so they are
 * destroyed along with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundElement : MonoBehaviour
{
    public List<Transform> backgroundShapes;

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        int num = Random.Range(20, 30);
        for (int i = 0; i < num; ++i)
        {
            SpawnGroundShape();
        }
    }

    public void SpawnGroundShape()
    {
        Vector3 newSpawnPos = new Vector3(Random.Range(renderer.bounds.min.x, renderer.bounds.max.x), Random.Range(renderer.bounds.min.y, renderer.bounds.max.y), 0);
        Quaternion newRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0f, 360f)));

        Vector3 localScale = new Vector3(Random.Range(0.5f, 2.0f), Random.Range(0.5f, 2.0f), 1);

        Transform shape = Instantiate(backgroundShapes[Random.Range(0, backgroundShapes.Count)], newSpawnPos, newRotation) as Transform;
        shape.localScale = localScale;

        shape.parent = this.transform;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
