/*
 * Shows a rank-up screen for the rank stored in PlayerPrefs under "playerRank". On start it writes
 * a missions-to-complete target for ranks 2 to 7. It also hides the world-map mission buttons,
 * back button and player info, then fills in the rank sprite, name and a word-wrapped description.
 * A click on OkRankUpButton shows those objects again and destroys this screen. The hidden objects
 * are cached in Start, because they can only be found while still active.
 */
using UnityEngine;

public class RankUp : MonoBehaviour
{
	private GameObject gratsText;

	public GameObject currentRankSprite;
	public GameObject rankName;
	public GameObject rankDescription;
	private GameObject[] worldMapMission;
	private GameObject backButton;


	private string tempString;
	private int count;
	private int lineLength;
	private int whitespacePosition;
	private int wordLength;

	private GameObject playerInfo;

	public Sprite cptLow;
	public Sprite cptMid;
	public Sprite cptHigh;
	public Sprite admrlLow;
	public Sprite admrlMid;
	public Sprite admrlHigh;
	public Sprite admrlTop;
	

	void Start ()
	{
		if (PlayerPrefs.GetInt ("playerRank") == 2) {
			// Integer division truncates: for rank 2, 2*10/3 gives 6, plus 2*2+2 = 6, so the
			// target is 12. Rank 3 gives 11+11 = 22, and rank 7 gives 23+104 = 127. Mathf.Abs
			// changes nothing for these positive values.
			PlayerPrefs.SetInt ("MissionsToComplete", Mathf.Abs (PlayerPrefs.GetInt ("playerRank") * 10 / 3) + (PlayerPrefs.GetInt ("playerRank") * 2 + 2));
		}

		if (PlayerPrefs.GetInt ("playerRank") == 3) {
			PlayerPrefs.SetInt ("MissionsToComplete", Mathf.Abs (PlayerPrefs.GetInt ("playerRank") * 11 / 3) + (PlayerPrefs.GetInt ("playerRank") * 2 + 5));
		}

		if (PlayerPrefs.GetInt ("playerRank") == 4) {
			PlayerPrefs.SetInt ("MissionsToComplete", Mathf.Abs (PlayerPrefs.GetInt ("playerRank") * 10 / 3) + (PlayerPrefs.GetInt ("playerRank") * 2 + 11));
		}

		if (PlayerPrefs.GetInt ("playerRank") == 5) {
			PlayerPrefs.SetInt ("MissionsToComplete", Mathf.Abs (PlayerPrefs.GetInt ("playerRank") * 10 / 3) + (PlayerPrefs.GetInt ("playerRank") * 2 + 16));
		}

		if (PlayerPrefs.GetInt ("playerRank") == 6) {
			PlayerPrefs.SetInt ("MissionsToComplete", Mathf.Abs (PlayerPrefs.GetInt ("playerRank") * 10 / 3) + (PlayerPrefs.GetInt ("playerRank") * 2 + 20));
		}

		if (PlayerPrefs.GetInt ("playerRank") == 7) {
			PlayerPrefs.SetInt ("MissionsToComplete", Mathf.Abs (PlayerPrefs.GetInt ("playerRank") * 10 / 3) + (PlayerPrefs.GetInt ("playerRank") * 2 + 90));
		}

				
		// FindGameObjectsWithTag returns only active objects, so the buttons must be collected
		// before they are hidden. The same array is used to show them again.
		worldMapMission = GameObject.FindGameObjectsWithTag ("GenericWorldMission");
		
		foreach (GameObject button in worldMapMission) {
			button.SetActive (false);
		}

		// A rank outside 2 to 7 leaves the sprite, name and description as set in the scene, and
		// writes no mission target.
		int rank = PlayerPrefs.GetInt ("playerRank");

		backButton = GameObject.Find ("BackToMainMenu");
		playerInfo = GameObject.Find ("playerInfo");

		gratsText = GameObject.Find ("gratsText");
		backButton.SetActive (false);
		playerInfo.SetActive (false);

		gratsText.GetComponent<GUIText> ().text = Syladex.Localization.GetString ("rnkUpText");

		if (rank == 2) {
			currentRankSprite.GetComponent<SpriteRenderer> ().sprite = cptMid;
			rankName.GetComponent<GUIText> ().text = Syladex.Localization.GetString ("cptMid");
			ShowText (Syladex.Localization.GetString ("cptMidDescription"));
		}

		if (rank == 3) {
			currentRankSprite.GetComponent<SpriteRenderer> ().sprite = cptHigh;
			rankName.GetComponent<GUIText> ().text = Syladex.Localization.GetString ("cptHigh");
			ShowText (Syladex.Localization.GetString ("cptHighDescription"));
		}

		if (rank == 4) {
			currentRankSprite.GetComponent<SpriteRenderer> ().sprite = admrlLow;
			rankName.GetComponent<GUIText> ().text = Syladex.Localization.GetString ("admrlLow");
			ShowText (Syladex.Localization.GetString ("admrlLowDescription"));
		}

		if (rank == 5) {
			currentRankSprite.GetComponent<SpriteRenderer> ().sprite = admrlMid;
			rankName.GetComponent<GUIText> ().text = Syladex.Localization.GetString ("admrlMid");
			ShowText (Syladex.Localization.GetString ("admrlMidDescription"));
		}

		if (rank == 6) {
			currentRankSprite.GetComponent<SpriteRenderer> ().sprite = admrlHigh;
			rankName.GetComponent<GUIText> ().text = Syladex.Localization.GetString ("admrlHigh");
			ShowText (Syladex.Localization.GetString ("admrlHighDescription"));
		}

		if (rank == 7) {
			currentRankSprite.GetComponent<SpriteRenderer> ().sprite = admrlTop;
			rankName.GetComponent<GUIText> ().text = Syladex.Localization.GetString ("admrlTop");
			ShowText (Syladex.Localization.GetString ("admrlTopDescription"));
		}
	}


	/// <summary>
	/// Builds the wrapped text in the field tempString, which starts null; concatenation treats
	/// that as empty. Every period is followed by a forced line break. When a line reaches 35
	/// characters, the break goes at the last space, so the partly typed word moves to the new
	/// line.
	/// </summary>
	void ShowText (string missionDescription)
	{
		foreach (char temp in missionDescription)
		{
			tempString += temp;

			count += 1;
			lineLength += 1;
			wordLength += 1;

			// whitespacePosition is the index just after the last non-newline whitespace, and
			// wordLength counts the characters typed since then.
			if (char.IsWhiteSpace (temp) && !temp.Equals ('\n')) {
				whitespacePosition = tempString.Length;
				wordLength = 0;
			}

			if (temp.Equals ('\n')) {
				lineLength = 0;
			}

			if (temp.Equals ('.')) {
				tempString += '\n';
				lineLength = 0;
			}

			if (lineLength == 35) {
				// Example: if the line hits 35 with three letters of a word typed, a newline is
				// inserted before them and lineLength becomes 3. If the 35th character was the
				// space itself, whitespacePosition equals the length, so a newline is simply
				// appended.
				if (whitespacePosition != tempString.Length && wordLength < lineLength) {
					tempString = tempString.Insert (whitespacePosition, "\n");
					lineLength = wordLength;
				} else {
					tempString += "\n";
					lineLength = 0;
				}
			}
			
			if (tempString.Length == count) { 
				count = 0;
			}
		}

		rankDescription.GetComponent<GUIText> ().text = tempString;
	}


	/// <summary>
	/// The OK button is detected by a physics raycast, so it needs a 3D collider.
	/// </summary>
	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast (ray, out hit)) {
				if (hit.collider.gameObject.name == "OkRankUpButton") {
					playerInfo.SetActive (true);

					foreach (GameObject button in worldMapMission) {
						button.SetActive (true);
					} 
					backButton.SetActive (true);
					Destroy (gameObject);
				}
			}
		}
	}
}
