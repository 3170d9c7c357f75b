using UnityEngine;

/// <summary>
/// Stores information of one tutorial step.
/// </summary>
public class Step : MonoBehaviour {

	#region Parameters which are configured in editor
	/// <summary>
	/// Position and rotation of camera; executed after previous step was complete
	/// When null, the camera moves freely.
	/// </summary>
	public Transform cameraPosition;
	/// <summary>
	/// This step is completed when the 'targetItem' goes to right place as well as 'whatMustBeFixated' is connected and 'whatMustBeReleased' is not connected.
	/// </summary>
	public Item targetItem;
	/// <summary>
	/// Place the <see cref="Step.targetItem"/> must be delivered.
	/// </summary>
	public ItemPlace whereItShouldBe;
	/// <summary>
	/// A message for a user.
	/// </summary>
	public string missionInfo;
	/// <summary>
	/// The target must not be connected before this step goes to completion.
	/// </summary>
	public Item whatMustBeReleased;
	/// <summary>
	/// The target should be connected before this step goes to completion.
	/// </summary>
	public Item whatMustBeFixated;
	/// <summary>
	/// If true, camera becomes free after tip is shown; else when the step is complete.
	/// </summary>
	public bool freeCameraAfter;
    #endregion Configurable
}
