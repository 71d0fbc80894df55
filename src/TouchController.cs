/*
 * Turns single-touch and two-finger input into camera panning, pinch zoom and press messages for
 * world objects or the skills panel. Each LateUpdate, once the start-up block lifts, it picks an
 * input mode from the visible UI. It then routes touch down, release, drag and pinch by that mode
 * and eases the camera rig toward a target position and pitch. Drags and pinches write only
 * cameraTargetPosition and cameraTargetRotation. constrainToBounds caps those targets slightly
 * past the bounds, and correctCameraPositionAndRotation draws them back each frame. The rig's
 * transform moves across the ground and in height, while the camera's own transform carries the
 * pitch.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class TouchController : MonoSingleton<TouchController>
{
	public float dragSensitivity = 1f;

	public float zoomSensitivity = 2f;

	/// <summary>
	/// Height at which panning is unscaled; pans scale by camera height divided by this value, so a
	/// camera at height 30 with this set to 15 pans twice as far.
	/// </summary>
	public float dragReferenceHeight = 15f;

	public float minCameraRotation = 30f;

	public float maxCameraRotation = 60f;

	/// <summary>
	/// How far past the bounds input may push a target; the three offsets are hard caps, and
	/// snapBackFactor sets the pull-back rate.
	/// </summary>
	public float cameraDragSnapBackOffset = 2.5f;

	public float cameraZoomSnapBackOffset = 5f;

	public float cameraRotationSnapBackOffset = 15f;

	[SerializeField]
	private float dragDampingFactor = 7.5f;

	[SerializeField]
	private float zoomDampingFactor = 2.5f;

	[SerializeField]
	internal Camera cachedCamera;

	/// <summary>
	/// Fraction of the overshoot removed per frame by correctCameraPositionAndRotation.
	/// </summary>
	[SerializeField]
	private float snapBackFactor = 0.25f;

	/// <summary>
	/// Read once at start for its bounds, after which its GameObject is destroyed.
	/// </summary>
	[SerializeField]
	private BoxCollider cameraBoundsCollider;

	/// <summary>
	/// Not assigned here, so it stays 0 and any movement away from the touch-down point starts a
	/// World drag.
	/// </summary>
	private float beginSwipeDistance;

	private TouchController.Mode currentMode;

	/// <summary>
	/// Mode when the current press began; it decides whether the release reaches world objects and
	/// whether a drag may start.
	/// </summary>
	private TouchController.Mode onPressMode;

	private TouchController.Mode onReleaseMode;

	private bool pressed;

	private bool moving;

	private float lastPinchDistance;

	private RaycastHit lastHit;

	private GameObject pressedObject;

	private int tapCount;

	private float lastTapTime;

	private float lastTapCameraHeight;

	private static Vector3 startPosition = Vector3.zero;

	private static Vector3 startRotation = Vector3.zero;

	private static Vector2 touchDownPosition = Vector3.zero;

	private static Vector2 lastPosition = Vector3.zero;

	private static Vector2 relativeScreenScale = Vector3.zero;

	private static Vector2 middleScreenPoint = Vector3.zero;

	private float startBlockTime = 0.5f;

	/// <summary>
	/// Input is ignored until Delay has waited startBlockTime seconds after Start.
	/// </summary>
	private bool isBlocked = true;

	private Vector3[] viewportAreaPoints = new Vector3[4];

	private Vector2 lastZoomScreenPosition = Vector2.zero;

	/// <summary>
	/// Where the rig eases to; input writes here, and LateUpdate lerps the transform toward it.
	/// </summary>
	private Vector3 cameraTargetPosition = Vector3.zero;

	/// <summary>
	/// Target pitch, the camera's X euler angle in degrees.
	/// </summary>
	private float cameraTargetRotation = 45f;

	/// <summary>
	/// Replaced in calculateInitialValues by the start height minus 5 and plus 5.
	/// </summary>
	private float minCameraHeight = 10f;

	private float maxCameraHeight = 20f;

	/// <summary>
	/// Degrees of pitch per unit of height below and above the start height, set in
	/// calculateInitialValues.
	/// </summary>
	private float rotationMinDistanceFactor;

	private float rotationMaxDistanceFactor;

	/// <summary>
	/// x is min X, y is max X, z is min Z and w is max Z, in world units; this default holds only
	/// if no bounds collider is assigned.
	/// </summary>
	private Vector4 cameraBounds = new Vector4(0f, 20f, 0f, 30f);

	private UIBuildingPanel _cachedBuildingPanel;

	private UISkillsPanel _cachedSkillsPanel;

	private Transform _cachedTransform;

	private Transform _cachedCameraTransform;

	public event Action CameraChanged;

	public static Vector2 LastTouchDownPosition
	{
		get
		{
			return TouchController.touchDownPosition;
		}
	}

	public static Vector2 LastPosition
	{
		get
		{
			return TouchController.lastPosition;
		}
	}

	public static Vector3 CameraStartPosition
	{
		get
		{
			return TouchController.startPosition;
		}
	}

	public static bool IsOneFingerPressed
	{
		get
		{
			return MonoSingleton<TouchController>.Instance != null && (MonoSingleton<TouchController>.Instance.IsTouchMoving || MonoSingleton<TouchController>.Instance.IsOneTouchStaying);
		}
	}

	private static Vector2 CurrentTouchPosition
	{
		get
		{
			return Input.GetTouch(0).position;
		}
	}

	private bool IsTouchDown
	{
		get
		{
			// Requires pressedObject to be clear, so a new press is not taken until the previous
			// release resets it.
			return Input.touchCount == 1 && Input.GetTouch(0).phase.Equals(TouchPhase.Began) && this.pressedObject == null;
		}
	}

	private bool IsTouchReleased
	{
		get
		{
			// A press also ends when every finger has gone, so a lost touch still produces a
			// release.
			return (Input.touchCount == 1 && Input.GetTouch(0).phase.Equals(TouchPhase.Ended) && this.pressed) || (Input.touchCount == 0 && this.pressed);
		}
	}

	private bool IsTouchMoving
	{
		get
		{
			return Input.touchCount == 1 && Input.GetTouch(0).phase.Equals(TouchPhase.Moved) && this.pressed;
		}
	}

	private bool IsOneTouchStaying
	{
		get
		{
			return Input.touchCount == 1 && Input.GetTouch(0).phase.Equals(TouchPhase.Stationary);
		}
	}

	internal UIBuildingPanel cachedBuildingPanel
	{
		get
		{
			if (this._cachedBuildingPanel == null)
			{
				this._cachedBuildingPanel = UIManager.GetPanel<UIBuildingPanel>();
			}
			return this._cachedBuildingPanel;
		}
	}

	internal UISkillsPanel cachedSkillsPanel
	{
		get
		{
			if (this._cachedSkillsPanel == null)
			{
				this._cachedSkillsPanel = UIManager.GetPanel<UISkillsPanel>();
			}
			return this._cachedSkillsPanel;
		}
	}

	internal Transform cachedTransform
	{
		get
		{
			if (this._cachedTransform == null)
			{
				this._cachedTransform = base.transform;
			}
			return this._cachedTransform;
		}
	}

	internal Transform cachedCameraTransform
	{
		get
		{
			// Stays null until cachedCamera is assigned, and retries on each call.
			if (this._cachedCameraTransform == null && this.cachedCamera != null)
			{
				this._cachedCameraTransform = this.cachedCamera.transform;
			}
			return this._cachedCameraTransform;
		}
	}

	public void Start()
	{
		// Screen size is sampled once here; relativeScreenScale converts pixels into fractions of
		// the screen from 0 to 1.
		TouchController.middleScreenPoint = new Vector2((float)Screen.width * 0.5f, (float)Screen.height * 0.5f);
		TouchController.relativeScreenScale = new Vector2(1f / (float)Screen.width, 1f / (float)Screen.height);
		this.calculateInitialValues();
		base.StartCoroutine(this.Delay());
	}

	private void LateUpdate()
	{
		if (this.isBlocked)
		{
			return;
		}
		// The mode is settled first so every handler below routes by this frame's UI state.
		this.CheckMode();
		this.CheckForTouchDown();
		this.CheckForTouchRelease();
		this.CheckForDrag();
		this.CheckForPinch();
		if (this.cachedTransform.position.x != this.cameraTargetPosition.x || this.cachedTransform.position.z != this.cameraTargetPosition.z)
		{
			// Ground position and height ease separately, at the drag and zoom rates, and each
			// step raises CameraChanged.
			this.cachedTransform.position = Vector3.Lerp(this.cachedTransform.position, new Vector3(this.cameraTargetPosition.x, this.cachedTransform.position.y, this.cameraTargetPosition.z), this.dragDampingFactor * Time.deltaTime);
			if (this.CameraChanged != null)
			{
				this.CameraChanged();
			}
		}
		if (this.cachedTransform.position.y != this.cameraTargetPosition.y)
		{
			this.cachedTransform.position = Vector3.Lerp(this.cachedTransform.position, new Vector3(this.cachedTransform.position.x, this.cameraTargetPosition.y, this.cachedTransform.position.z), this.zoomDampingFactor * Time.deltaTime);
			if (this.CameraChanged != null)
			{
				this.CameraChanged();
			}
		}
		if (this.cachedCameraTransform.eulerAngles.x != this.cameraTargetRotation)
		{
			// LerpAngle handles the wrap of eulerAngles between 0 and 360.
			this.cachedCameraTransform.eulerAngles = new Vector3(Mathf.LerpAngle(this.cachedCameraTransform.eulerAngles.x, this.cameraTargetRotation, this.zoomDampingFactor * Time.deltaTime), this.cachedCameraTransform.eulerAngles.y, this.cachedCameraTransform.eulerAngles.z);
			if (this.CameraChanged != null)
			{
				this.CameraChanged();
			}
		}
		// Runs after easing, so targets past the bounds are drawn back starting next frame.
		this.correctCameraPositionAndRotation();
	}

	public static RaycastHit RaycastScene(Vector2 aTouchPosition, int aLayerMask = -1)
	{
		// The default hit has no collider and no transform; callers test those to detect a miss.
		RaycastHit result = default(RaycastHit);
		if (Camera.main != null)
		{
			RaycastHit raycastHit;
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(aTouchPosition.x, aTouchPosition.y));
			// The ray is 1000 units long, and mask -1 hits every layer.
			if (Physics.Raycast(ray, out raycastHit, 1000f, aLayerMask))
			{
				return raycastHit;
			}
		}
		return result;
	}

	private void CheckMode()
	{
		// Priority order: building panel, hovered UI, active skill button, pause panel, then
		// world.
		if (this.cachedBuildingPanel != null && this.cachedBuildingPanel.IsShown)
		{
			this.currentMode = TouchController.Mode.Building;
		}
		else if (UICamera.hoveredObject != null)
		{
			this.currentMode = TouchController.Mode.UI;
		}
		else if (this.cachedSkillsPanel != null && this.cachedSkillsPanel.HasActiveSkillButton)
		{
			this.currentMode = TouchController.Mode.Skill;
		}
		else if (UIManager.IsShown(UIPanelType.UIPausePanel))
		{
			this.currentMode = TouchController.Mode.Panel;
		}
		else
		{
			this.currentMode = TouchController.Mode.World;
		}
	}

	private void CheckForTouchDown()
	{
		if (this.IsTouchDown)
		{
			TouchController.touchDownPosition = TouchController.CurrentTouchPosition;
			TouchController.lastPosition = TouchController.touchDownPosition;
			this.pressed = true;
			this.moving = false;
			// The press target is the first collider the touch ray hits on any layer, or null.
			this.lastHit = TouchController.RaycastScene(TouchController.touchDownPosition, -1);
			this.pressedObject = ((!(null != this.lastHit.collider)) ? null : this.lastHit.collider.gameObject);
			// UI and Panel presses send nothing; Building presses reach world objects the same way
			// World presses do.
			switch (this.currentMode)
			{
			case TouchController.Mode.World:
				this.WorldPressEvent(true);
				break;
			case TouchController.Mode.Skill:
				this.SelectSkill(true);
				break;
			case TouchController.Mode.Building:
				this.WorldPressEvent(true);
				break;
			}
			this.onPressMode = this.currentMode;
		}
	}

	private void CheckForTouchRelease()
	{
		if (this.IsTouchReleased)
		{
			// The pressed object gets its release when, and only when, it got the press, whatever
			// the mode became meanwhile.
			if (this.onPressMode == TouchController.Mode.World || this.onPressMode == TouchController.Mode.Building)
			{
				this.WorldPressEvent(false);
			}
			// Skill and UI handling use the mode at release time, unlike the world release above.
			switch (this.currentMode)
			{
			case TouchController.Mode.Skill:
				this.SelectSkill(false);
				break;
			case TouchController.Mode.UI:
				this.SelectUI(false);
				break;
			}
			this.pressedObject = null;
			this.pressed = false;
			this.moving = false;
			this.onReleaseMode = this.currentMode;
		}
	}

	private void CheckForDrag()
	{
		if (this.IsTouchMoving)
		{
			Vector2 currentPosition = TouchController.CurrentTouchPosition;
			switch (this.currentMode)
			{
			case TouchController.Mode.World:
				this.DragCamera(currentPosition);
				break;
			case TouchController.Mode.Skill:
				this.SkillActiveEvent(true);
				this.DragSkill(currentPosition);
				break;
			case TouchController.Mode.UI:
				this.SkillActiveEvent(false);
				break;
			}
			// Updated after the handlers, because DragCamera and DragSkill compare against the
			// previous position.
			TouchController.lastPosition = currentPosition;
		}
	}

	private void CheckForPinch()
	{
		if (this.currentMode == TouchController.Mode.World)
		{
			// A second finger landing cancels the one-finger press: the pressed object gets its
			// release, the state resets, and the pinch starting distance is recorded in screen
			// fractions.
			if (Input.touchCount == 2 && (Input.GetTouch(0).phase.Equals(TouchPhase.Began) || Input.GetTouch(1).phase.Equals(TouchPhase.Began)))
			{
				Vector2 firstPoint = Vector2.Scale(Input.GetTouch(0).position, TouchController.relativeScreenScale);
				Vector2 secondPoint = Vector2.Scale(Input.GetTouch(1).position, TouchController.relativeScreenScale);
				this.lastPinchDistance = Mathf.Abs(Vector2.Distance(firstPoint, secondPoint));
				this.WorldPressEvent(false);
				this.pressedObject = null;
				this.pressed = false;
				this.moving = false;
			}
			else if (Input.touchCount == 2 && (Input.GetTouch(0).phase.Equals(TouchPhase.Moved) || Input.GetTouch(1).phase.Equals(TouchPhase.Moved)))
			{
				Vector2 firstPosition = Input.GetTouch(0).position;
				Vector2 secondPosition = Input.GetTouch(1).position;
				Vector2 firstPoint = Vector2.Scale(firstPosition, TouchController.relativeScreenScale);
				Vector2 secondPoint = Vector2.Scale(secondPosition, TouchController.relativeScreenScale);
				// Midpoint between the fingers in pixels, used by ZoomCamera as the zoom focus.
				this.lastZoomScreenPosition = new Vector2((firstPosition.x + secondPosition.x) * 0.5f, (firstPosition.y + secondPosition.y) * 0.5f);
				float pinchDistance = Mathf.Abs(Vector2.Distance(firstPoint, secondPoint));
				// Spreading the fingers makes zoomDelta negative. For example, a distance going
				// from 0.30 to 0.32 with sensitivity 2 gives -0.04, and dividing by deltaTime 0.02
				// gives -2.
				float zoomDelta = (this.lastPinchDistance - pinchDistance) * this.zoomSensitivity;
				zoomDelta /= Time.deltaTime;
				this.ZoomCamera(zoomDelta);
				this.lastPinchDistance = pinchDistance;
			}
		}
	}

	private void CheckForDoubleTap()
	{
	}

	private void WorldPressEvent(bool isDown)
	{
		if (this.pressedObject != null)
		{
			// DontRequireReceiver lets objects without an OnPress method ignore the message;
			// PickableObject uses it to grant its reward on release.
			this.pressedObject.SendMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
		}
	}

	private System.Collections.IEnumerator Delay()
	{
		// A zero or negative startBlockTime unblocks input at once.
		if (this.startBlockTime > 0f)
		{
			this.isBlocked = true;
			yield return base.StartCoroutine(Utilities.WaitForSeconds(this.startBlockTime));
		}
		this.isBlocked = false;
		yield break;
	}

	private void calculateInitialValues()
	{
		if (this.cameraBoundsCollider != null)
		{
			// Bounds are read in world space from the collider, and then its GameObject is
			// destroyed.
			this.cameraBounds = new Vector4(this.cameraBoundsCollider.bounds.min.x, this.cameraBoundsCollider.bounds.max.x, this.cameraBoundsCollider.bounds.min.z, this.cameraBoundsCollider.bounds.max.z);
			UnityEngine.Object.Destroy(this.cameraBoundsCollider.gameObject);
		}
		// The rig starts at the min-X, min-Z corner and keeps its height.
		this.cachedTransform.position = new Vector3(this.cameraBounds.x, this.cachedTransform.position.y, this.cameraBounds.z);
		TouchController.startPosition = (this.cameraTargetPosition = this.cachedTransform.position);
		TouchController.startRotation = this.cachedCameraTransform.eulerAngles;
		this.cameraTargetRotation = TouchController.startRotation.x;
		this.minCameraHeight = TouchController.startPosition.y - 5f;
		this.maxCameraHeight = TouchController.startPosition.y + 5f;
		// For example, with start height 15, pitch 45 and rotation limits 30 to 60: heights run 10
		// to 20, and both factors are (45-30)/5 = (60-45)/5 = 3 degrees per unit.
		this.rotationMinDistanceFactor = (TouchController.startRotation.x - this.minCameraRotation) / (TouchController.startPosition.y - this.minCameraHeight);
		this.rotationMaxDistanceFactor = (this.maxCameraRotation - TouchController.startRotation.x) / (this.maxCameraHeight - TouchController.startPosition.y);
	}

	private void correctCameraPositionAndRotation()
	{
		if (this.cameraTargetPosition.x < this.cameraBounds.x)
		{
			// Each call removes snapBackFactor of the overshoot. With min X at 0 and a factor of
			// 0.25, a target at -2 becomes -1.5, then -1.125, approaching the bound.
			this.cameraTargetPosition.x += Mathf.Abs(this.cameraTargetPosition.x - this.cameraBounds.x) * this.snapBackFactor;
		}
		else if (this.cameraTargetPosition.x > this.cameraBounds.y)
		{
			this.cameraTargetPosition.x -= Mathf.Abs(this.cameraTargetPosition.x - this.cameraBounds.y) * this.snapBackFactor;
		}
		if (this.cameraTargetPosition.z < this.cameraBounds.z)
		{
			this.cameraTargetPosition.z += Mathf.Abs(this.cameraTargetPosition.z - this.cameraBounds.z) * this.snapBackFactor;
		}
		else if (this.cameraTargetPosition.z > this.cameraBounds.w)
		{
			this.cameraTargetPosition.z -= Mathf.Abs(this.cameraTargetPosition.z - this.cameraBounds.w) * this.snapBackFactor;
		}
		if (this.cameraTargetPosition.y < this.minCameraHeight)
		{
			this.cameraTargetPosition.y += Mathf.Abs(this.cameraTargetPosition.y - this.minCameraHeight) * this.snapBackFactor;
		}
		else if (this.cameraTargetPosition.y > this.maxCameraHeight)
		{
			this.cameraTargetPosition.y -= Mathf.Abs(this.cameraTargetPosition.y - this.maxCameraHeight) * this.snapBackFactor;
		}
		if (this.cameraTargetRotation < this.minCameraRotation)
		{
			this.cameraTargetRotation += Mathf.Abs(this.cameraTargetRotation - this.minCameraRotation) * this.snapBackFactor;
		}
		else if (this.cameraTargetRotation > this.maxCameraRotation)
		{
			this.cameraTargetRotation -= Mathf.Abs(this.cameraTargetRotation - this.maxCameraRotation) * this.snapBackFactor;
		}
	}

	public static void MoveCamera(Vector2 aCurrentPosition)
	{
		// Lets other code pan the camera; moving is forced true, so the swipe threshold and the
		// press-mode check are skipped.
		if (TouchController.instance != null)
		{
			TouchController.instance.moving = true;
			TouchController.instance.DragCamera(aCurrentPosition);
		}
	}

	private void DragCamera(Vector2 aCurrentPosition)
	{
		// Only a press that began in World mode can start a drag.
		if (!this.moving && this.onPressMode == TouchController.Mode.World && (aCurrentPosition - TouchController.touchDownPosition).magnitude > this.beginSwipeDistance)
		{
			this.moving = true;
		}
		if (this.moving)
		{
			// Last minus current makes the world follow the finger. For example, a 50 px move on a
			// 1000 px wide screen at height 15, sensitivity 1 and deltaTime 0.02 gives 50/0.02 =
			// 2500, times 1/1000 = 2.5 units.
			Vector2 delta = (TouchController.lastPosition - aCurrentPosition) * this.dragSensitivity * (this.cachedTransform.position.y / this.dragReferenceHeight);
			delta.x /= Time.deltaTime;
			delta.y /= Time.deltaTime;
			delta.Scale(TouchController.relativeScreenScale);
			// Rotated by the camera's yaw, so screen right maps to the camera's right on the
			// ground.
			Vector3 worldDelta = Quaternion.Euler(new Vector3(0f, this.cachedCameraTransform.eulerAngles.y, 0f)) * new Vector3(delta.x, 0f, delta.y);
			// Built from the current transform, not the old target, so each frame's drag replaces
			// any pending target.
			this.cameraTargetPosition = new Vector3(this.cachedTransform.position.x + worldDelta.x, this.cachedTransform.position.y, this.cachedTransform.position.z + worldDelta.z);
			this.constrainToBounds();
		}
		// Raised on every drag call, even before movement starts.
		if (this.CameraChanged != null)
		{
			this.CameraChanged();
		}
	}

	private void constrainToBounds()
	{
		// Hard caps, unlike the gradual pull-back in correctCameraPositionAndRotation. With min X
		// at 0 and an offset of 2.5, a target of -4 becomes -2.5 and is then eased back.
		if (this.cameraTargetPosition.x < this.cameraBounds.x)
		{
			this.cameraTargetPosition.x = Mathf.Max(this.cameraBounds.x - this.cameraDragSnapBackOffset, this.cameraTargetPosition.x);
		}
		else if (this.cameraTargetPosition.x > this.cameraBounds.y)
		{
			this.cameraTargetPosition.x = Mathf.Min(this.cameraBounds.y + this.cameraDragSnapBackOffset, this.cameraTargetPosition.x);
		}
		if (this.cameraTargetPosition.z < this.cameraBounds.z)
		{
			this.cameraTargetPosition.z = Mathf.Max(this.cameraBounds.z - this.cameraDragSnapBackOffset, this.cameraTargetPosition.z);
		}
		else if (this.cameraTargetPosition.z > this.cameraBounds.w)
		{
			this.cameraTargetPosition.z = Mathf.Min(this.cameraBounds.w + this.cameraDragSnapBackOffset, this.cameraTargetPosition.z);
		}
		if (this.cameraTargetPosition.y < this.minCameraHeight)
		{
			this.cameraTargetPosition.y = Mathf.Max(this.minCameraHeight - this.cameraZoomSnapBackOffset, this.cameraTargetPosition.y);
		}
		else if (this.cameraTargetPosition.y > this.maxCameraHeight)
		{
			this.cameraTargetPosition.y = Mathf.Min(this.maxCameraHeight + this.cameraZoomSnapBackOffset, this.cameraTargetPosition.y);
		}
		if (this.cameraTargetRotation < this.minCameraRotation)
		{
			this.cameraTargetRotation = Mathf.Max(this.minCameraRotation - this.cameraRotationSnapBackOffset, this.cameraTargetRotation);
		}
		else if (this.cameraTargetRotation > this.maxCameraRotation)
		{
			this.cameraTargetRotation = Mathf.Min(this.maxCameraRotation + this.cameraRotationSnapBackOffset, this.cameraTargetRotation);
		}
	}

	private void ZoomCamera(float aZoomDelta)
	{
		// Hits only the Field layer, so a pinch midpoint off the field does nothing.
		RaycastHit raycastHit = TouchController.RaycastScene(this.lastZoomScreenPosition, 1 << LayerMask.NameToLayer("Field"));
		if (raycastHit.transform == null)
		{
			return;
		}
		float distanceToCameraMiddlePointOnLocation = this.GetDistanceToCameraMiddlePointOnLocation(this.cachedTransform.position);
		// Scales zoom by how far the pinch point is compared to the screen centre; if the centre
		// ray misses the field there is no such distance and the pinch does nothing.
		if (distanceToCameraMiddlePointOnLocation == 0f)
		{
			return;
		}
		// Distance from the camera to the pinch point divided by its distance to the centre point,
		// so pinching near the screen edges zooms faster.
		float distanceFactor = Vector3.Distance(raycastHit.point, base.transform.position) / distanceToCameraMiddlePointOnLocation;
		Vector3 direction;
		// Both branches produce the unit vector from the hit point toward the camera, so the sign
		// of aZoomDelta alone sets the direction; a negative value (fingers apart) lowers the
		// camera.
		if (aZoomDelta < 0f)
		{
			direction = (base.transform.position - raycastHit.point).normalized;
		}
		else
		{
			Vector3 mirroredPoint = base.transform.position + (base.transform.position - raycastHit.point);
			direction = (mirroredPoint - base.transform.position).normalized;
		}
		Vector3 zoomVector = direction * aZoomDelta * distanceFactor;
		// Only the height changes; X and Z stay at the current position.
		this.cameraTargetPosition = new Vector3(this.cachedTransform.position.x, this.cachedTransform.position.y + zoomVector.y, this.cachedTransform.position.z);
		// Pitch follows height linearly from the start pose. With factors of 3, start height 15
		// and start pitch 45, a height of 12 gives a pitch of 45 - 3*3 = 36.
		if (this.cameraTargetPosition.y > TouchController.startPosition.y)
		{
			this.cameraTargetRotation = TouchController.startRotation.x + this.rotationMaxDistanceFactor * (this.cameraTargetPosition.y - TouchController.startPosition.y);
		}
		else if (this.cameraTargetPosition.y < TouchController.startPosition.y)
		{
			this.cameraTargetRotation = TouchController.startRotation.x - this.rotationMinDistanceFactor * (TouchController.startPosition.y - this.cameraTargetPosition.y);
		}
		else
		{
			this.cameraTargetRotation = TouchController.startRotation.x;
		}
		this.constrainToBounds();
		if (this.CameraChanged != null)
		{
			this.CameraChanged();
		}
	}

	private float GetDistanceToCameraMiddlePointOnLocation(Vector3 aWorldPoint)
	{
		RaycastHit raycastHit = TouchController.RaycastScene(TouchController.middleScreenPoint, 1 << LayerMask.NameToLayer("Field"));
		if (raycastHit.transform == null)
		{
			return 0f;
		}
		return Vector3.Distance(aWorldPoint, raycastHit.point);
	}

	private void SelectSkill(bool isDown)
	{
		if (this.cachedSkillsPanel != null)
		{
			this.cachedSkillsPanel.OnSkillPressEvent(isDown);
		}
	}

	private void DragSkill(Vector2 aCurrentPosition)
	{
		// Frames with no movement are not passed to the skills panel.
		if (aCurrentPosition == TouchController.lastPosition)
		{
			return;
		}
		if (this.cachedSkillsPanel != null)
		{
			this.cachedSkillsPanel.OnSkillMoveEvent(aCurrentPosition);
		}
	}

	private void SkillActiveEvent(bool isActive)
	{
		if (this.cachedSkillsPanel != null)
		{
			this.cachedSkillsPanel.OnSkillActiveEvent(isActive);
		}
	}

	private void SelectUI(bool isDown)
	{
		// A release over UI cancels an active skill; isDown is not consulted.
		if (this.cachedSkillsPanel != null && this.cachedSkillsPanel.HasActiveSkill)
		{
			this.cachedSkillsPanel.OnSkillActiveEvent(false);
		}
	}

	private enum Mode
	{
		World,
		UI,
		Building,
		Skill,
		Panel
	}
}
