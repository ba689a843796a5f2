/*
 * Setting radius redraws the ring into the object's LineRenderer as segments + 1 points, running
 * from the top (0, r) round, with the last point repeating the first to close it.
 */
using UnityEngine;

public class Circle : MonoBehaviour
{
    public int segments = 50;
    public float xradius;

    public float radius
    {
        set
        {
            xradius = value;
            Draw();
        }
    }

    void Draw()
    {
        LineRenderer line = GetComponent<LineRenderer>();
        line.positionCount = segments + 1;

        for (int i = 0; i <= segments; i++)
        {
            float angle = 2 * Mathf.PI * i / segments;
            line.SetPosition(i, new Vector3(Mathf.Sin(angle) * xradius, Mathf.Cos(angle) * xradius, 0));
        }
    }
}
