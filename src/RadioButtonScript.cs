/*
 * Shows a two-button tutorial toggle. The selected button is drawn white and the other dimmed to
 * 0.4 grey. Start and OnEnable apply UIController.tutorialOn. TutorialOn and TutorialOff set that
 * flag, show or hide tutorialObject, recolour both buttons and play a click.
 */
using UnityEngine;

public class RadioButtonScript : MonoBehaviour {
	
	public tk2dSlicedSprite tutorialButtonOn, tutorialButtonOff;

	// Use this for initialization
	void Start () {
		if(UIController.Instance.tutorialOn)
		{
			tutorialButtonOn.color = new Color(1, 1, 1, 1);
			tutorialButtonOff.color = new Color(0.4f, 0.4f, 0.4f, 1);
			// Because the stage is reset here and in OnEnable, showing this control while the
			// tutorial is on always restarts it at stage 0.
			UIController.Instance.tutorialStage = 0;
		}
		else
		{
			tutorialButtonOff.color = new Color(1f, 1f, 1f, 1);
			tutorialButtonOn.color = new Color(0.4f, 0.4f, 0.4f, 1);
		}
	}
	
	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so both apply the same state.
	/// OnEnable alone handles later re-activations.
	/// </summary>
	void OnEnable()
	{
		if(UIController.Instance.tutorialOn)
		{
			tutorialButtonOn.color = new Color(1, 1, 1, 1);
			tutorialButtonOff.color = new Color(0.4f, 0.4f, 0.4f, 1);
			UIController.Instance.tutorialStage = 0;
		}
		else
		{
			tutorialButtonOff.color = new Color(1f, 1f, 1f, 1);
			tutorialButtonOn.color = new Color(0.4f, 0.4f, 0.4f, 1);
		}
	}

	public void TutorialOn()
	{
		UIController.Instance.tutorialObject.SetActive(true);
		UIController.Instance.tutorialOn = true;
		
		UIController.Instance.tutorialStage = 0;
		
		tutorialButtonOn.color = new Color(1, 1, 1, 1);
		tutorialButtonOff.color = new Color(0.4f, 0.4f, 0.4f, 1);
		AudioControllerScript.Instance.PlayClickButton();
	}
	
	public void TutorialOff()
	{
		UIController.Instance.tutorialObject.SetActive(false);
		UIController.Instance.tutorialOn = false;
		tutorialButtonOff.color = new Color(1f, 1f, 1f, 1);
		tutorialButtonOn.color = new Color(0.4f, 0.4f, 0.4f, 1);
		AudioControllerScript.Instance.PlayClickButton();
	}
}
