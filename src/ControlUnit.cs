using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Singleton which processes input and delegate it to subscribted methods.
/// 
/// It means that each input component handles all possible inputs by this CU.
/// </summary>
public class ControlUnit : MonoBehaviour
{
	/// <summary>
	/// Private instance so that there can be only one control unit.
	/// </summary>
	private static ControlUnit _instance;

	/// <summary>
	/// Gets the unique instance.
	/// </summary>
	/// <value>The CU.</value>
	public static ControlUnit Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("__ Control Unit __").AddComponent<ControlUnit>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Input sensitivity of yaw.
	/// </summary>
	private const float DELTA_YAW = 0.4f;
    /// <summary>
    /// Input sensitivity of throttle.
    /// </summary>
    private const float DELTA_THROTTLE = 0.1f;

	// All subscribers' methods
	#region Subscription

	/// <summary>
	/// When Enter button was pressed.
	/// No parameters passed.
	/// </summary>
	public Action OnEnter;
	/// <summary>
	/// When Cancel button was pressed.
	/// No parameters passed.
	/// </summary>
	public Action OnCancel;
	/// <summary>
	/// When main button (the main one in the game) was pressed.
	/// No parameters passed.
	/// </summary>
	public Action OnMainAction;
	/// <summary>
	/// When Main Action button is pressed (true) or not (false).
	/// "Nothing is pressed" is the same as "not pressed".
	/// One parameter of type bool passed.
	/// </summary>
	public Action<bool> OnMainActionHold;
	/// <summary>
	/// Every frame with the Horizontal value.
	/// One parameter of type float passed, scaled by the yaw sensitivity and time scale.
	/// </summary>
	public Action<float> OnYawValue;

	/// <summary>
	/// Every frame with the Throttle value.
	/// One parameter of type float passed, scaled by the throttle sensitivity and time scale.
	/// </summary>
	public Action<float> OnThrottleValue;
	#endregion Subscription

	/// <summary>
	/// Remembers input delegates to call each frame.
	/// </summary>
	private Action[] EveryFrameInputChecks;

	/// <summary>
	/// Called before the 1-st frame rendered.
	/// </summary>
	private void Awake()
	{
        // Caps rendering at 60 frames per second for the whole application, since this singleton
        // is created whenever input is first needed.
        Application.targetFrameRate = 60;
		// The order of this array is the order in which subscribers are notified within one frame,
		// so Enter always fires before Cancel, and the button events before the axis values.
		EveryFrameInputChecks = new Action[] {
			UpdateEnter,
			UpdateCancel,
			UpdateMainAction,
			UpdateMainActionHold,
			UpdateYaw,
			UpdateThrottle,
		};
    }

	/// <summary>
	/// Process input every frame.
	/// </summary>
	public void Update() {
		// EveryFrameInputChecks is filled in Awake, so Update depends on Awake having run first.
		foreach (Action method in EveryFrameInputChecks) {
			method();
		}
	}

	/// <summary>
	/// Call the method passed if axis[axisName] is positive and the game is not paused.
	/// </summary>
	private void UpdateAxisRaw(Action action, string axisName) {
		// Multiplying by the time scale means a paused game (timeScale 0) and negative axis values
		// never fire the action. While the axis stays positive, the action fires every frame, not
		// only on the first press.
		if (action != null && Time.timeScale * CrossPlatformInputManager.GetAxisRaw(axisName) > 0) {
			action();
		}
	}
	/// <summary>
	/// Call the method passed with whether axis[axisName] is positive and the game is not paused.
	/// </summary>
	private void UpdateBoolAxis(Action<bool> action, string axisName) {
		if (action != null) {
			// Called every frame, so subscribers receive false on each frame the button is up or
			// the game is paused.
			action(Time.timeScale * CrossPlatformInputManager.GetAxisRaw(axisName) > 0);
		}
	}
	/// <summary>
	/// Call the method passed with the clamped sum of axes[axisNames], scaled by sensitivity and time scale.
	/// </summary>
	private void UpdateAxis(float sensitivity, Action<float> action, params string[] axisNames)
	{
		if (action != null)
		{
			// The axes are summed before clamping, so keyboard and joystick together never exceed
			// full deflection. For example, 1 + 0.5 is clamped to 1, and with DELTA_YAW that gives
			// 0.4 at timeScale 1. With no input, the action still receives 0.
			action(sensitivity * Time.timeScale * Mathf.Clamp(axisNames.Sum(CrossPlatformInputManager.GetAxis), -1, 1));
		}
	}

	private void UpdateEnter()
	{
		UpdateAxisRaw(OnEnter, "Enter");
	}
	private void UpdateCancel()
	{
		UpdateAxisRaw(OnCancel, "Cancel");
	}
	private void UpdateMainAction()
	{
		UpdateAxisRaw(OnMainAction, "Main Action");
	}
	private void UpdateMainActionHold()
	{
		UpdateBoolAxis(OnMainActionHold, "Main Action");
	}
	private void UpdateYaw()
	{
		UpdateAxis(DELTA_YAW, OnYawValue, "Horizontal", "Horizontal Joystick");
	}
	private void UpdateThrottle()
	{
		UpdateAxis(DELTA_THROTTLE, OnThrottleValue, "Throttle");
	}
}
