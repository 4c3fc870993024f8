using UnityEngine;

// A Catmull-Rom path through the nodes, run over time 0 to 2 with each node reached at equal steps.
public class SplineController : MonoBehaviour
{
    public Transform[] nodes;

    Vector3[] points;
    bool isClosed;

    // closed joins the last node back to the first.
    public void Setup(bool closed)
    {
        isClosed = closed;
        points = new Vector3[nodes.Length];
        for (int i = 0; i < nodes.Length; i++)
            points[i] = nodes[i].position;
    }

    public Vector3 getPointAtTime(float t)
    {
        int segments = isClosed ? points.Length : points.Length - 1;
        float f = t / 2f * segments;
        int i = (int)f;
        float u = f - i;
        Vector3 p0 = point(i - 1), p1 = point(i), p2 = point(i + 1), p3 = point(i + 2);
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
            + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    Vector3 point(int i)
    {
        int n = points.Length;
        if (isClosed)
            return points[(i % n + n) % n];
        return points[i < 0 ? 0 : (i >= n ? n - 1 : i)];
    }
}
