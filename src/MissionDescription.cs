using UnityEngine;

public class MissionDescription : MonoBehaviour 
{
	public string missionDescription;
	public GameObject crossLevelControl;
	public Texture2D background;
	private int count;
	private int lineLength;
	private int whitespacePosition;
	private int wordLength;
	private string tempString;
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		ShowText();
	}

	/// <summary>
	/// Wraps the pending description at 40 characters per line, breaking at the last space;
	/// clearing the source stops it being reprocessed every frame.
	/// </summary>
	void ShowText()
	{	
		if (crossLevelControl.GetComponent <CrossLevelControl>().missionDescription != null){
			tempString = "";
			count = lineLength = wordLength = 0;
			missionDescription = crossLevelControl.GetComponent <CrossLevelControl>().missionDescription;
			crossLevelControl.GetComponent <CrossLevelControl>().missionDescription = null;
			
			foreach(char c in missionDescription)
			{
				tempString += c;
				count++;
				lineLength++;
				wordLength++;
				// whitespace found
				if (char.IsWhiteSpace(c) && !c.Equals('\n'))
				{
					whitespacePosition = tempString.Length;
					wordLength = 0;
				}
				// enter found
				if (c.Equals('\n'))
				{
					lineLength = 0;
				}
				
				// If the line ends exactly after a space or holds no space, a plain break is appended;
				// otherwise the break goes in after the last space and the new line starts with the
				// current word's length.
				if(lineLength == 40)
				{
					if (whitespacePosition != tempString.Length && wordLength < lineLength)
					{
						tempString = tempString.Insert (whitespacePosition , "\n");
						lineLength = wordLength;
					}else
						{
						tempString += "\n";
						lineLength = 0;
						}
				}
				
				if (tempString.Length == count)
				{
					count = 0;			
				}
			}
			GetComponent<GUIText>().text = tempString;
		}
	}
}
