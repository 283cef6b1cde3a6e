/*
 * Scores how far a renderer sits on the "left" side of a region marked by transforms a, b, c and
 * d, and returns a fraction that other scripts use as a speed multiplier. The four corners of the
 * renderer's bounds are sorted by a cross-product side test, and each corner adds its distance to
 * segment a–c or b–c to a left or right total. It also swaps its own texture between on and off at
 * game start and end, and publishes itself through a static instance set in Awake.
 */
using UnityEngine;

public class BackCheck : MonoBehaviour {

    public Texture2D on;
    public Texture2D off;
    public static BackCheck instance;

    public Transform a;
    public Transform b;
    public Transform c;
    public Transform d;

	// Use this for initialization
    void Awake()
    {
        instance = this;
        GameCommunication.GameStart += GameCommunication_GameStart;
        GameCommunication.GameEnd += GameCommunication_GameEnd;
    }

    void OnDestroy()
    {
        GameCommunication.GameStart -= GameCommunication_GameStart;
        GameCommunication.GameEnd -= GameCommunication_GameEnd;
    }

    void GameCommunication_GameEnd()
    {
        // sharedMaterial is changed, so every renderer sharing that material shows the new texture
        // as well.
        renderer.sharedMaterial.mainTexture = off;
    }

    void GameCommunication_GameStart()
    {
        renderer.sharedMaterial.mainTexture = on;
    }

    public float CheckMySpeedPercent(Renderer rendererToCheck)
    {
        Vector2[] points = new Vector2[4];

        // right up
        points[0] = new Vector2(rendererToCheck.bounds.max.x, rendererToCheck.bounds.max.y);
        // right bottom
        points[1] = new Vector2(rendererToCheck.bounds.max.x, rendererToCheck.bounds.min.y);
        // left up
        points[2] = new Vector2(rendererToCheck.bounds.min.x, rendererToCheck.bounds.max.y);
        // left bottom
        points[3] = new Vector2(rendererToCheck.bounds.min.x, rendererToCheck.bounds.min.y);

        float leftScore = 0;
        float rightScore = 0;
        foreach (var point in points)
        {
            //check cd line
            if (IsLeft(c.position, d.position, point))
            {
                //check against ac line
                if (IsLeft(a.position, c.position, point))
                    leftScore += pDistance(point.x, point.y, a.position.x, a.position.y, c.position.x, c.position.y);
                else
                    rightScore += pDistance(point.x, point.y, a.position.x, a.position.y, c.position.x, c.position.y);
            }
            else
            {
                //check against bc line
                if (IsLeft(b.position, c.position, point))
                    rightScore += pDistance(point.x, point.y, b.position.x, b.position.y, c.position.x, c.position.y);
                else
                    leftScore += pDistance(point.x, point.y, b.position.x, b.position.y, c.position.x, c.position.y);
            }
        }

        // Result is left/(left+right), between 0 and 1 when the total is positive; corners adding
        // 3 on the left and 1 on the right give 0.75.
        return leftScore / (leftScore + rightScore);
    }

    public bool IsLeft(Vector2 a, Vector2 b, Vector2 c)
    {
        // Sign of the 2D cross product of a→b and a→c: positive means c lies counterclockwise of
        // the directed line, and points exactly on the line count as not left.
        if ((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x) > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public float pDistance(float x, float y, float x1, float y1, float x2, float y2)
    {

        float A = x - x1;
        float B = y - y1;
        float C = x2 - x1;
        float D = y2 - y1;

        float dot = A * C + B * D;
        float len_sq = C * C + D * D;
        // Projection of the point onto the segment as a fraction of its length, 0 at (x1,y1) and 1
        // at (x2,y2); for point (1,1) and segment (0,0)–(2,0) it is 0.5, giving nearest point
        // (1,0) and distance 1.
        float param = dot / len_sq;

        float xx, yy;

        // A zero-length segment makes len_sq 0 and param unusable, so that case takes the start
        // point directly.
        if (param < 0 || (x1 == x2 && y1 == y2))
        {
            xx = x1;
            yy = y1;
        }
        else if (param > 1)
        {
            xx = x2;
            yy = y2;
        }
        else
        {
            xx = x1 + param * C;
            yy = y1 + param * D;
        }

        float dx = x - xx;
        float dy = y - yy;

        return Mathf.Sqrt(dx * dx + dy * dy);
    }

    void Start () {
    }

	// Update is called once per frame
	void Update () {
	}
}
