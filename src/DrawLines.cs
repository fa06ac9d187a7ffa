using UnityEngine;

public class DrawLines : MonoBehaviour
{
    public Material lineMat;
    public Color32 lineColor;
    GUI gui;
    void Start()
    {
        gui = GetComponent<GUI>();
    }
    void OnPostRender()
    {
        if (gui.buildMode)
        {
            lineMat.SetPass(0);
            GL.Begin(GL.LINES);
            GL.Color(lineColor);
            // Horizontal lines at y = -1600 up to 1792 (107 lines), each spanning x from -1600 to
            // 1600.
            for (float i = -1600; i < 1800; i += 32) {
                GL.Vertex3(-1600, i, 0);
                GL.Vertex3(1600, i, 0);
            }

            // Vertical lines at x = -1600 up to 1568 (100 lines), each spanning y from -1600 to
            // 1800.
            for (float i = -1600; i < 1600 ; i += 32) {
                GL.Vertex3(i, -1600, 0);
                GL.Vertex3(i, 1800, 0);
            }
            GL.End();
        }
    }
}
