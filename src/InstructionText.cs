/*
 * Shows the localized title and word-wraps the localized instruction text so no line runs past 43
 * characters, breaking after the last space where it can.
 */
using UnityEngine;
using UnityEngine.UI;
using Syladex;

public class InstructionText : MonoBehaviour {
	public GUIText titleText;
	public GUIText instructionText;

	string tempString;
	string missionDescription;
	
	int count;
	int lineLength;
	int whitespacePosition;
	int wordLength;

	void Start() {
		titleText.text = Localization.GetString ("InstructionTitle");

		missionDescription = Localization.GetString ("Instruction");

		for(int i = 0; i < missionDescription.Length; i++)
		{
			char currentLetter = missionDescription[i];
			
			tempString += currentLetter;
			count++;
			lineLength++;
			wordLength++;

			if(char.IsWhiteSpace(currentLetter) && !currentLetter.Equals('\n'))
			{
				// Stores the index just past the space, which is where a wrap newline gets
				// inserted.
				whitespacePosition = tempString.Length;
				wordLength = 0;
			}

			if(currentLetter.Equals('\n'))
				lineLength = 0;
			
			if(lineLength == 43)
			{
				// Moves the partial word after the last space onto a new line: if that word has 5
				// characters so far, the new line starts with lineLength 5.
				if(whitespacePosition != tempString.Length && wordLength < lineLength)
				{
					tempString = tempString.Insert(whitespacePosition, "\n");
					lineLength = wordLength;
				}
				else
				{
					// The 43rd character was itself a space, or the line has none, so the new line
					// starts empty.
					tempString += "\n";
					lineLength = 0;
				}
			}

			if(tempString.Length == count)
				count = 0;
		}

		instructionText.text = tempString;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
