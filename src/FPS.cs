/*
 * Shows a frame-rate readout in the top-left corner: a coroutine started in Start refreshes a
 * shared label string about twice a second, and OnGUI draws it on each GUI pass.
 */
using UnityEngine;
using System.Collections;

public class FPS : MonoBehaviour
{
    public Color textColor = Color.white;

    private float count;
    private string label = string.Empty;
    private GUIStyle style = new GUIStyle();

    private IEnumerator Start()
    {
        style.normal.textColor = textColor;
        UnityEngine.GUI.depth = 2;

        while (true)
        {
            if (Time.timeScale == 1)
            {
                yield return new WaitForSeconds(0.1f);
                // Samples only the one frame that follows the 0.1 s wait rather than averaging, so
                // a 0.02 s frame shows FPS :50.
                count = 1 / Time.deltaTime;
                label = "FPS :" + Mathf.Round(count);
            }
            else
            {
                label = "Pause";
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void OnGUI()
    {
        UnityEngine.GUI.Label(new Rect(5, 10, 100, 25), label, style);
    }

}
