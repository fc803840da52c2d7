/*
 * Runs the title menu: it plays the DEEP_SEA track while alive, gives four entries hover sprites,
 * and routes clicks to scene loading or to the settings screen. An entry at position op uses
 * sprite op+4 when idle and op when hovered, taken from the language's options sheet. Destroying
 * the title stops the track and writes the settings to config.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TitleController : AbstractUI
{
	private GameSettings gameSettings;
	private GameStatus gameStatus;

    public void BindEvent()
    {
		string[] options = { "Continue", "LoadMemories", "NewStory", "Settings" };
        for (int i = 0; i < options.Length; i++)
        {
			// Copied so each lambda keeps its own index rather than the loop variable's final
			// value.
			int op = i;
			var image = UIManager.Instance.GetWidget(this.transform.name, options[op] + "_N");
			image.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Title/" + gameSettings.lang + "/options")[op + 4];
			AddEventInterface(options[op] + "_N", EventTriggerType.PointerEnter, (BaseEventData eventData) =>
			{
				image.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Title/" + gameSettings.lang + "/options")[op];
				UIManager.Instance.GetWidget(transform.name, options[op] + "_Box_N").GetComponent<Image>().color = new Color(255, 255, 255, 1);
			});
			AddEventInterface(options[op] + "_N", EventTriggerType.PointerExit, (BaseEventData eventData) =>
			{
				image.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Title/" + gameSettings.lang + "/options")[op + 4];
				UIManager.Instance.GetWidget(transform.name, options[op] + "_Box_N").GetComponent<Image>().color = new Color(0, 0, 0, 0);
			});
		}
        // Continue loads the scene stored in the current game status without touching saved data.
        AddButtonClickListener("Continue_N", () => GlobalSceneManager.Instance.LoadScene(gameStatus.playerScene));
		AddButtonClickListener("NewStory_N", () =>
		{
			// Resets and saves all stored data first, and only then reads playerScene for the
			// load.
			ScriptableObjectUtil.Recovery();
			ScriptableObjectUtil.SaveAll();
			GlobalSceneManager.Instance.LoadScene(gameStatus.playerScene);
		});
		AddButtonClickListener("Settings_N", () =>
		{
			// Restores the Settings entry's idle look, sprite 7 (3+4) and a clear box, matching
			// what PointerExit sets, before the title is hidden.
			UIManager.Instance.GetWidget(transform.name, "Settings_N").GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Title/" + gameSettings.lang + "/options")[7];
			UIManager.Instance.GetWidget(transform.name, "Settings_Box_N").GetComponent<Image>().color = new Color(0, 0, 0, 0);
			GameObject settings = UIManager.Instance.LoadUI("UI/Settings/Settings", "Settings");
			settings.AddComponent<SettingsController>();
			hide();
		});
	}

    void Start()
    {
		gameSettings = ScriptableObjectUtil.GetGameSettings();
		gameStatus = ScriptableObjectUtil.GetGameStatus();
		AudioManager.Instance.PlayBgm("DEEP_SEA");
		BindEvent();
	}

	private void OnDestroy()
	{
		AudioManager.Instance.Stop("DEEP_SEA");
		// Persists the current GameSettings, including changes made on the settings screen,
		// whenever the title is destroyed.
		ScriptableObjectUtil.WriteConfig(ScriptableObjectUtil.GetGameSettings());
	}
}
