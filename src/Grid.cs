/*
 * Draws an editor grid gizmo around the scene camera: horizontal lines every height units within
 * 800 of the camera and vertical lines every width units within 1200, each line stretching far
 * beyond the view.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour
{
    public float width = 32f;
    public float height = 32f;
    public Color color = Color.white;
    public Transform tilePrefab;
    public TileSet tileSet;
    public bool draggable;
    public List<Vector2> map;

    void OnDrawGizmos()
    {
        Vector3 pos = Camera.current.transform.position;

        Gizmos.color = color;
        for (float y = pos.y - 800.0f; y < pos.y + 800.0f; y += height)
        {
            // Lines snap to multiples of the cell size plus 32; for example, y 100 with height 32
            // gives 3·32 + 32 = 128.
            Gizmos.DrawLine(new Vector3(-1000000.0f, Mathf.Floor(y / height) * height + 32, 0.0f),
                            new Vector3(1000000.0f, Mathf.Floor(y / height) * height + 32, 0.0f));
        }
        for (float x = pos.x - 1200.0f; x < pos.x + 1200.0f; x += width)
        {
            Gizmos.DrawLine(new Vector3(Mathf.Floor(x / width) * width + 32, -1000000.0f, 0.0f),
                            new Vector3(Mathf.Floor(x / width) * width + 32, 1000000.0f, 0.0f));
        }
    }
}
