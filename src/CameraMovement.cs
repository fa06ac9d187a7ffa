/*
 * Switches the main orthographic camera between two fixed sizes: 231.26 when zoomed in and 640.16
 * when zoomed out. The zoomed flag makes repeated calls in the same direction do nothing, and
 * Start begins zoomed in.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraMovement : MonoBehaviour
{

    Vector3 worldStartPoint;
    Vector3 worldEndPoint;

    Vector3 cameraStartPoint;
    Vector3 cameraEndPoint;

    public float CameraOffsetLEFT;
    public float CameraOffsetRIGHT;
    public float CameraOffsetUP;
    public float CameraOffsetDOWN;

    float cameraDistance;
    Vector2 worldDelta;
    /// <summary>
    /// Integer division: on a screen 1000 pixels wide this gives 20.
    /// </summary>
    float minMoveDistance = Screen.width / 50;

    bool cameraMoving = false;

    Vector2 lastWorldPosition;
    Vector2 lastCameraPosition;

    bool zoomed;
    public float speed;

    void Start()
    {
        zoomed = true;
        Camera.main.orthographicSize = 231.26f;
    }

    public void ZoomInCamera()
    {
        if(zoomed == false){
            zoomed = true;
            Camera.main.orthographicSize = 231.26f;
        }
    }
    public void ZoomOutCamera(){
        if(zoomed == true){
            zoomed = false;
            Camera.main.orthographicSize = 640.16f;
        }
    }

    /// <summary>
    /// Casts a ray from the main camera through the screen point into 3D physics and returns the
    /// point it reports.
    /// </summary>
    Vector2 getWorldPoint(Vector2 screenPoint)
    {
        RaycastHit hit;
        Physics.Raycast(Camera.main.ScreenPointToRay(screenPoint), out hit);
        return hit.point;
    }
}
