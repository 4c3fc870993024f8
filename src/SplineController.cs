using UnityEngine;

// A Catmull-Rom path through the nodes, run over time 0 to 2 with each node reached at equal steps.
public class SplineController : MonoBehaviour
{
    public Transform[] nodes;

    bool isClosed;

    // closed joins the last node back to the first.
    public void Setup(bool closed)
    {
        isClosed = closed;
    }

    public Vector3 getPointAtTime(float t)
    {
        int segments = isClosed ? nodes.Length : nodes.Length - 1;
        float f = t / 2f * segments;
        int i = (int)f;
        float u = f - i;
        Vector3 p0 = point(i - 1), p1 = point(i), p2 = point(i + 1), p3 = point(i + 2);
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
            + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    Vector3 point(int i)
    {
        int n = nodes.Length;
        if (isClosed)
            return nodes[(i % n + n) % n].position;
        return nodes[i < 0 ? 0 : (i >= n ? n - 1 : i)].position;
    }
}
