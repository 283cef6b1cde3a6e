// Stand-in for MotionBlur, the image effect of Unity's Standard Assets: a renderer effect, so it only keeps the amount
// that Hero sets on the camera.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
    public float blurAmount;
}
