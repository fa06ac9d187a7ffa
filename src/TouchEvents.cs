/*
 * Turns raw touch input into camera control and building taps each frame. One finger pans the
 * camera once it has dragged past a threshold. When that finger lifts, the collider under it is
 * found and broadcast through the static OnTouch event together with whether the touch dragged and
 * whether it began outside UI. Two fingers pinch-zoom the orthographic size. After either gesture
 * the main camera is pushed back inside four border values. Pressing Escape twice within two
 * seconds quits the app.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchEvents : MonoBehaviour
{
	public delegate void TouchDetection(Touch touch, Collider2D hit, bool touchMoved, bool canTouch);
	public static event TouchDetection OnTouch;

	public GraphicRaycaster GR;
	private Vector3 cameraStartPoint, cameraEndPoint;
	/// <summary>
	/// Screen.width / 50 is integer division, for example 1080 gives 21 pixels.
	/// </summary>
	private float minMoveDistance = Screen.width / 50;
	public float CameraOffsetLEFT, CameraOffsetRIGHT, CameraOffsetUP, CameraOffsetDOWN;
	private float cameraDistance;
	private bool cameraMoving, touchMoved, canTouch;
	private Vector2 lastWorldPosition, lastCameraPosition, lastTouchPosition;
	private Vector3 worldPoint;
	private Vector2 touchPosition;
	private Collider2D hit;
	private GUI gui;
	private float lastBackButton;

	private Vector3 touchOnePrev, touchOne;
	private Vector3 touchTwoPrev, touchTwo;
	public float orthoZoomSpeed = 1.0f;

	/// <summary>
	/// Zoom bounds for the orthographic size.
	/// </summary>
	private float cameraMinSize = 231.26f, cameraMaxSize = 640.16f;
	private bool zooming;
	/// <summary>
	/// This is set to 2 during a pinch, so the next one-finger drag restarts its pan origin instead
	/// of jumping.
	/// </summary>
	int touches = 1;

	void Awake()
	{
		gui = GetComponent<GUI> ();
	}

	void CheckBackExit()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// A second Escape within 2 seconds quits. Otherwise the time is recorded and the exit
			// hint is shown.
			if (Time.time - lastBackButton < 2f)
			{
				Application.Quit();
			}
			else
			{
				lastBackButton = Time.time;
				StartCoroutine(gui.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_OTHERS_EXIT").ToUpper()));
			}
		}
	}

	void Update()
	{
		CheckBackExit();

		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);

			// Lifting or cancelling the finger ends panning.
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				cameraMoving = false;
				touches = 1;
			}

			if (touch.phase == TouchPhase.Began)
			{				
				touchMoved = false;
				cameraStartPoint = touch.position;
				lastCameraPosition = new Vector2(cameraStartPoint.x, cameraStartPoint.y);

				// Any UI element under the touch start clears canTouch, so taps on UI never reach
				// buildings.
				PointerEventData pointerEventData = new PointerEventData(null);
				pointerEventData.position = touch.position;
				var results = new List<RaycastResult>();
				GR.Raycast(pointerEventData, results);

				if (results.Count == 0)
				{
					canTouch = true;
				}
				else
				{
					canTouch = false;
				}
			}
			else if (touch.phase == TouchPhase.Moved)
			{		
				// The pan origin resets after a pinch because the remaining finger may be far from
				// the old origin.
				if (touches > 1)
				{
					touches = 1;
					cameraStartPoint = touch.position;
					lastCameraPosition = new Vector2(cameraStartPoint.x, cameraStartPoint.y);
				}

				if (!cameraMoving)
				{
					// Dragging becomes a pan only after the finger moves more than minMoveDistance
					// from its start. After that, touchMoved also stops the lift from counting as
					// a tap.
					if (Vector2.Distance (cameraStartPoint, touch.position) > minMoveDistance)
					{
						cameraMoving = touchMoved = true;
					}
				}

				// Panning is blocked while any panel is open.
				if (cameraMoving && touches == 1 && !gui.buildPanelOpen && !gui.upgradePanelOpen && !gui.researchPanelOpen && !gui.helpPanelOpen && !gui.morePanelOpen && !gui.statsPanelOpen)
				{
					Vector2 newPos = new Vector2(touch.position.x, touch.position.y);
					// orthographicSize * 2 / pixelHeight converts pixels to world units, for
					// example size 300 on 1200 px is 0.5 units per pixel, so a 40 px drag moves 20
					// units. The delta runs last minus new, so the view follows the finger.
					transform.position += transform.TransformDirection((lastCameraPosition - newPos) * Camera.main.orthographicSize / Camera.main.pixelHeight * 2f);
					lastCameraPosition = newPos;
				}
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				// hit is set only here and kept until the next lift, so subscribers must check for
				// the Ended phase themselves.
				worldPoint = Camera.main.ScreenToWorldPoint(touch.position);
				touchPosition = new Vector2(worldPoint.x, worldPoint.y);
				hit = Physics2D.OverlapPoint(touchPosition);
			}

			//----------borders----------
			if (Camera.main.transform.position.x >= CameraOffsetRIGHT)
			{
				// A camera at or past a border is set 1 unit inside it, for example
				// CameraOffsetRIGHT 500 and x 503 becomes 499.
				Camera.main.transform.position = new Vector3 (CameraOffsetRIGHT - 1, Camera.main.transform.position.y, Camera.main.transform.position.z);
			}

			if (Camera.main.transform.position.x <= CameraOffsetLEFT)
			{
				Camera.main.transform.position = new Vector3 (CameraOffsetLEFT + 1, Camera.main.transform.position.y, Camera.main.transform.position.z);
			}

			if (Camera.main.transform.position.y >= CameraOffsetUP)
			{
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, CameraOffsetUP - 1, Camera.main.transform.position.z);
			}

			if (Camera.main.transform.position.y <= CameraOffsetDOWN)
			{
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, CameraOffsetDOWN + 1, Camera.main.transform.position.z);
			}

			// This fires on every single-touch frame, not only when the finger lifts.
			OnTouch?.Invoke(touch, hit, touchMoved, canTouch);
		}


		//zoom
		if(Input.touchCount == 2)
		{
			var touch = Input.touches;
			if(!zooming)
			{
				// The first pinch frame only records positions, normalized to 0–1 of the screen,
				// so zoom does not jump.
				touchOnePrev = touchOne = new Vector2 (touch[0].position.x / Screen.width, touch[0].position.y / Screen.height);
				touchTwoPrev = touchTwo = new Vector2 (touch[1].position.x / Screen.width, touch[1].position.y / Screen.height);

				zooming = true;
			}
			else
			{
				touches = 2;

				touchOne = new Vector2 (touch[0].position.x / Screen.width, touch[0].position.y / Screen.height);
				touchTwo = new Vector2 (touch[1].position.x / Screen.width, touch[1].position.y / Screen.height);

				Vector3 vec = touchOnePrev - touchTwoPrev;
				var oldMag = vec.magnitude;

				var newMag = (touchOne - touchTwo).magnitude;

				// Fingers moving together give a positive difference and zoom out. For example 0.5
				// to 0.4 at speed 1 adds 0.1 to the size.
				var magDiff = oldMag - newMag;

				Camera.main.orthographicSize += magDiff * orthoZoomSpeed;
				// At the upper bound this yields 640.159. At the lower bound it yields 231.259,
				// which the clamp after this block raises back to 231.26.
				Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, cameraMinSize, cameraMaxSize) - 0.001f;

				touchOnePrev = touchOne;
				touchTwoPrev = touchTwo;
			}

			Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, cameraMinSize, cameraMaxSize);

			//----------borders----------
			if (Camera.main.transform.position.x >= CameraOffsetRIGHT)
			{
				// The same border push as for one finger, since zooming can leave the camera
				// outside.
				Camera.main.transform.position = new Vector3 (CameraOffsetRIGHT - 1, Camera.main.transform.position.y, Camera.main.transform.position.z);
			}
			if (Camera.main.transform.position.x <= CameraOffsetLEFT)
			{
				Camera.main.transform.position = new Vector3 (CameraOffsetLEFT + 1, Camera.main.transform.position.y, Camera.main.transform.position.z);
			}
			if (Camera.main.transform.position.y >= CameraOffsetUP)
			{
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, CameraOffsetUP - 1, Camera.main.transform.position.z);
			}
			if (Camera.main.transform.position.y <= CameraOffsetDOWN)
			{
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, CameraOffsetDOWN + 1, Camera.main.transform.position.z);
			}

		}
		else
		{
			// Any count other than two fingers resets the pinch, so the next pinch starts from
			// fresh positions.
			zooming = false;
		}
	}
}
