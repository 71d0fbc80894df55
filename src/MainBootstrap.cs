/*
 * Shows the startup screen, clears its state label, waits one frame so the UI is built, and then
 * loads the scene named by nextScene. Escape quits the application, and OnRetry runs the whole
 * sequence again.
 */
using System.Collections;
using UnityEngine;


public class MainBootstrap : MonoBehaviour
{
	public string nextScene = "MainMenu";

	public GameObject errorPanel;
	public UILabel errorLabel;
	public UILabel stateLabel;

	[Range(1, 60)]
	public int obbCheckingTime = 5;
	
	string expPath;

	float totalWaitingTime;

	public void OnQuit()
	{
		Application.Quit();
	}


	public void OnRetry()
	{
		// Start hides the error panel again and starts a new loading coroutine, so a retry repeats
		// the full load.
		Start();		
	}

	#region Unity callbacks

	void Start()
	{
		errorPanel.SetActive(false);
		StartCoroutine(StartLoadingLevel());
	}

	IEnumerator StartLoadingLevel()
	{
		// Called without an argument, so the label is set to null and shows no text.
		ShowCurrentState();

		// let the UI really get constructed
		yield return null;

		Application.LoadLevel(nextScene);
		
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnQuit();
		}
	}
	
	#endregion Unity callbacks


	void ShowDialog(string aText)
	{
		errorLabel.text = aText;
		errorPanel.SetActive(true);
	}

	void ShowCurrentState(string aText = null)
	{
		stateLabel.text = aText;
	}
}
