/*
 * Fills the classic mode menu texts from localization and word-wraps the description at 43
 * characters per line. Every frame it sets the shared CrossLevelControl mission type to classic.
 */
using UnityEngine;

public class ClassicMenu : MonoBehaviour {

	public GameObject crossLevelControl;
	
	public GUIText classicGameTitle;
	public GUIText classicGameDescription;
	public GUIText classicGameRecord;
	public GUIText classicGameButtonText;
	
	private string tempString;
	private string missionDescription;
	private int count;
	
	private int lineLength;
	private int whitespacePosition;
	private int wordLength;
	
	// Use this for initialization
	void Start ()
	{
		classicGameTitle.text = Syladex.Localization.GetString("classicGameTitle");
		
		missionDescription = Syladex.Localization.GetString("classicGameDescription");
		
		classicGameRecord.text = Syladex.Localization.GetString("classicGameRecord");
		classicGameButtonText.text = Syladex.Localization.GetString("classicGameButtonText");
		
		foreach (char ch in missionDescription) {
			
			// tempString starts null, and string concatenation treats null as empty.
			tempString += ch;
			count++;
			
			lineLength++;
			wordLength++;
			
			if (char.IsWhiteSpace(ch)&!ch.Equals('\n')) {
				// Marks the position just after the space, where a line break would go.
				whitespacePosition = tempString.Length;
				wordLength = 0;
			}
			
			if (ch.Equals('\n'))
				lineLength = 0;
			
			// At 43 characters the break moves to the last space if the current word is shorter
			// than a line, and the line length restarts at that word's length. Otherwise the break
			// is appended right here.
			if (lineLength == 43) {
				if (whitespacePosition != tempString.Length && wordLength < lineLength) {
					tempString = tempString.Insert(whitespacePosition,"\n");
					lineLength = wordLength;
				}
				else
				{
					tempString += "\n";
					lineLength = 0;
				}
			}
			
			if (tempString.Length == count) {
				count = 0;
			}
			
			
		}
		classicGameDescription.text = tempString;
	}
	
	// Update is called once per frame
	void Update () {
		crossLevelControl.GetComponent<CrossLevelControl>().missionType = CrossLevelControl.MissionType.classic;
	}
}
