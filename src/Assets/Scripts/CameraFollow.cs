using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    public static CameraFollow instance;
    public Transform objectToFollow;
    private Vector3 upVector;
    // Use this for initialization
    void Awake()
    {
        // The starting position is kept as a fixed offset from the followed object.
        upVector = transform.position;
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (objectToFollow != null)
            transform.position = objectToFollow.transform.position + upVector;
    }
}
