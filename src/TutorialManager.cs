using UnityEngine;
using UnityEngine.UI;
public class TutorialManager : MonoBehaviour {

    public Item brokenPart;
    public Item goodPart;
    public CameraMovement cameraMovement;
    int progress;
    public Step[] steps;
    public Step step;

    [Header("GUI")]
    public GameObject tutorialPanel;
    public GameObject buttonHelp;
    public Text taskId;
    public Text taskText;

    void Start () {
        NextStep();
    }
    /// <summary>
    /// Continue to next step and clear the current one. When no next step - complete mission
    /// </summary>
    private void NextStep()
    {
		// Any step that remians
        if (progress < steps.Length)
        {
			// Set current step
            step = steps[progress];
            // Highlight the parts and delivery points
			AllColors.Instance.CreateNewAura(step.targetItem, Colorizator.AuraType.tutorialFocus);
			AllColors.Instance.CreateNewAura(step.whatMustBeFixated, Colorizator.AuraType.tutorialFocus);
			AllColors.Instance.CreateNewAura(step.whatMustBeReleased, Colorizator.AuraType.tutorialFocus);
            // Uses an exact type check, so only items whose type is exactly itemSpecial skip the
            // aura on their delivery place.
            if (step.targetItem && step.targetItem.GetType() != typeof(itemSpecial)) {
				AllColors.Instance.CreateNewAura(step.targetItem, step.whereItShouldBe, Colorizator.AuraType.tutorialFocus);
			}
            // Adjust camera movement to the current step
            if (step.cameraPosition)
            {
                cameraMovement.targetTransform.position = step.cameraPosition.position;
                cameraMovement.targetTransform.rotation = step.cameraPosition.rotation;
                cameraMovement.freeMove = false;
            }
            else
            {
                cameraMovement.freeMove = true;
            }
            // Shown 1-based, so progress 0 displays "Tutorial #1".
            taskId.text = "Tutorial #" + (progress + 1);
			// Deliver a step message to the player
			taskText.text = step.missionInfo;
            tutorialPanel.SetActive(true);
           
        }
        else
        {
            // Running past the last step ends the tutorial through Win with outOfTime set to
            // false.
            GameController.Instance.Win(false);
        }
    }
    public void ClearStep()
    {
		// Auras are removed before progress advances, because NextStep replaces step.
		AllColors.Instance.RemoveAura(step.targetItem, Colorizator.AuraType.tutorialFocus);
		AllColors.Instance.RemoveAura(step.whereItShouldBe, Colorizator.AuraType.tutorialFocus);
		AllColors.Instance.RemoveAura(step.whatMustBeFixated, Colorizator.AuraType.tutorialFocus);
		AllColors.Instance.RemoveAura(step.whatMustBeReleased, Colorizator.AuraType.tutorialFocus);
        progress++;
        NextStep();
    }
	/// <summary>
	/// Continue Tutorial
	/// </summary>
	public void BTN_Next()
	{
		// The camera is freed before the completion check, so it stays free even if the step is
		// not yet complete.
		if (step.freeCameraAfter) {
			cameraMovement.freeMove = true;
		}
		CheckIfStepCompleted();
	}
	/// <summary>
	/// Clear if current step completed.
	/// </summary>
	public void CheckIfStepCompleted()
	{
		// A step without a target item has no delivery requirement. In the same way, an unset
		// fixate or release item imposes no condition.
		if (!step.targetItem || step.targetItem.myLastPlace == step.whereItShouldBe) {
			var fixOk = !step.whatMustBeFixated || step.whatMustBeFixated.isConnected;
			var nfixOk = !step.whatMustBeReleased || !step.whatMustBeReleased.isConnected;
			if (fixOk && nfixOk) {
				ClearStep();
			}
		}
	}
}
