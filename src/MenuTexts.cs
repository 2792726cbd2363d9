using UnityEngine;

public class MenuTexts : MonoBehaviour {
	public GUIText classicButton; //Classic button text
	public GUIText careerButton; //Career button text
	public GUIText instructionButton; //Instruction button text
	public GUIText startMissionButtonText; //start mission button text
	// Use this for initialization
	void Start () {
		classicButton.text = Syladex.Localization.GetString("classicGameButton"); //setup of basic texts depending on language
		careerButton.text = Syladex.Localization.GetString("careerGameButton");
		instructionButton.text = Syladex.Localization.GetString("instructionButton");
		startMissionButtonText.text = Syladex.Localization.GetString("briefingGameFrameStartMissionButton");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
