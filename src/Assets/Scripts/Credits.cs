using UnityEngine;

public class Credits : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // mainTexture must be a MovieTexture. Otherwise the cast gives null.
        var movie = renderer.material.mainTexture as MovieTexture;
        movie.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
