/*
 * Runs a two-tab settings screen: a Settings tab with three toggles and a Sound tab with four
 * volume sliders, both reading and writing the shared GameSettings asset. Start must fetch that
 * asset before init resolves the widgets and draws the first tab. BindEvent runs last because it
 * uses the sliders that init found. The tab buttons flip isSetting and call show, which repaints
 * both headers and swaps the panels. Back returns to the title and Exit opens the exit dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SettingsController : AbstractUI
{
	private GameSettings gameSettings;
	/// <summary>
	/// true shows the Settings tab and false the Sound tab; the Default button also reads it to
	/// choose which group to reset.
	/// </summary>
	private bool isSetting = true;
	private GameObject settingsBox;
	private GameObject settings;
	private GameObject soundBox;
	private GameObject sound;
	private GameObject defaultButton;
	private GameObject backButton;
	private GameObject exitButton;
	private Slider bgmSlider;
	private Slider voiceSlider;
	private Slider seSlider;
	private Slider systemSlider;

	public void init()
	{
		// Widgets are cached once here, and show and BindEvent rely on these fields being set.
		settingsBox = UIManager.Instance.GetWidget(transform.name, "Settings_Box_N");
		settings = UIManager.Instance.GetWidget(transform.name, "Settings_N");
		soundBox = UIManager.Instance.GetWidget(transform.name, "Sound_Box_N");
		sound = UIManager.Instance.GetWidget(transform.name, "Sound_N");
		bgmSlider = UIManager.Instance.GetWidget(transform.name, "Bgm_Silder_N").GetComponent<Slider>();
		voiceSlider = UIManager.Instance.GetWidget(transform.name, "Voice_Silder_N").GetComponent<Slider>();
		seSlider = UIManager.Instance.GetWidget(transform.name, "Se_Silder_N").GetComponent<Slider>();
		systemSlider = UIManager.Instance.GetWidget(transform.name, "System_Silder_N").GetComponent<Slider>();
		defaultButton = UIManager.Instance.GetWidget(transform.name, "Default_N");
		// These button labels are taken from the current language's sheet only here; show does not
		// reload them.
		defaultButton.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Settings/" + gameSettings.lang + "/word")[3];
		backButton = UIManager.Instance.GetWidget(transform.name, "Back_N");
		backButton.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Settings/" + gameSettings.lang + "/word")[2];
		exitButton = UIManager.Instance.GetWidget(transform.name, "Exit_N");
		exitButton.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Settings/" + gameSettings.lang + "/word")[4];
		UIManager.Instance.GetWidget(transform.name, "SettingsText_N").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Settings/" + gameSettings.lang + "/word")[6];
		UIManager.Instance.GetWidget(transform.name, "SoundText_N").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Settings/" + gameSettings.lang + "/word")[8];
		isSetting = true;
		show();
	}

	public void show()
	{
		// The active header gets common sprite 0 at 348x78, and the inactive one gets sprite 5 at
		// 335x63.
		if (isSetting)
		{
			settingsBox.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Settings/common")[0];
			settings.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Settings/" + gameSettings.lang + "/word")[0];
			settingsBox.GetComponent<RectTransform>().sizeDelta = new Vector2(348, 78);
			soundBox.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Settings/common")[5];
			sound.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Settings/" + gameSettings.lang + "/word")[7];
			soundBox.GetComponent<RectTransform>().sizeDelta = new Vector2(335, 63);
			UIManager.Instance.GetWidget(transform.name, "Settings_Panel_N").SetActive(true);
			UIManager.Instance.GetWidget(transform.name, "Sound_Panel_N").SetActive(false);
			// The checkmarks mirror the stored flags every time this tab is shown, for example
			// after Default has restored them.
			UIManager.Instance.GetWidget(transform.name, "CheckedPassiveSex_N").SetActive(gameSettings.passiveSex);
			UIManager.Instance.GetWidget(transform.name, "CheckedEasyMode_N").SetActive(gameSettings.easyMode);
			UIManager.Instance.GetWidget(transform.name, "CheckedSkipSex_N").SetActive(gameSettings.SkipSex);
		}
		else
		{
			soundBox.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Settings/common")[0];
			sound.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Settings/" + gameSettings.lang + "/word")[1];
			soundBox.GetComponent<RectTransform>().sizeDelta = new Vector2(348, 78);
			settingsBox.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Settings/common")[5];
			settings.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Settings/" + gameSettings.lang + "/word")[5];
			settingsBox.GetComponent<RectTransform>().sizeDelta = new Vector2(335, 63);
			UIManager.Instance.GetWidget(transform.name, "Sound_Panel_N").SetActive(true);
			UIManager.Instance.GetWidget(transform.name, "Settings_Panel_N").SetActive(false);
			// Assigning value fires onValueChanged when it differs, so after a reset the listeners
			// from BindEvent write the value back and refresh the audio volume.
			bgmSlider.value = gameSettings.bgm;
			voiceSlider.value = gameSettings.voice;
			seSlider.value = gameSettings.se;
			systemSlider.value = gameSettings.system;
		}
	}

	public void BindEvent()
	{
		AddButtonClickListener("Settings_Box_N", () =>
		{
			isSetting = true;
			show();
		});
		AddButtonClickListener("Sound_Box_N", () =>
		{
			isSetting = false;
			show();
		});
		AddButtonClickListener("PassiveSex_N", () =>
		{
			// Each toggle inverts its stored flag and then shows or hides its checkmark to match.
			gameSettings.passiveSex = !gameSettings.passiveSex;
			UIManager.Instance.GetWidget(transform.name, "CheckedPassiveSex_N").SetActive(gameSettings.passiveSex);
		});
		AddButtonClickListener("EasyMode_N", () =>
		{
			gameSettings.easyMode = !gameSettings.easyMode;
			UIManager.Instance.GetWidget(transform.name, "CheckedEasyMode_N").SetActive(gameSettings.easyMode);
		});
		AddButtonClickListener("SkipSex_N", () =>
		{
			gameSettings.SkipSex = !gameSettings.SkipSex;
			UIManager.Instance.GetWidget(transform.name, "CheckedSkipSex_N").SetActive(gameSettings.SkipSex);
		});
		// Volumes are written to GameSettings as the slider moves; BGM, voice and SE also refresh
		// AudioManager at once, while the system slider only stores its value.
		bgmSlider.onValueChanged.AddListener((float value) =>
		{
			gameSettings.bgm = value;
			AudioManager.Instance.RefreshVolume(AudioTypeEnum.BGM);
		});
		voiceSlider.onValueChanged.AddListener((float value) =>
		{
			gameSettings.voice = value;
			AudioManager.Instance.RefreshVolume(AudioTypeEnum.VOICE);
		});
		seSlider.onValueChanged.AddListener((float value) =>
		{
			gameSettings.se = value;
			AudioManager.Instance.RefreshVolume(AudioTypeEnum.SE);
		});
		systemSlider.onValueChanged.AddListener((float value) =>
		{
			gameSettings.system = value;
		});
		UIManager.Instance.GetWidget(transform.name, "Default_Box_N").GetComponent<Button>().onClick.AddListener(() =>
		{
			// Resets only the group of the visible tab, then show redraws that tab from the
			// restored values.
			if (isSetting)
				gameSettings.recoverySettings();
			else
				gameSettings.recoverySound();
			show();
		});
		AddButtonClickListener("Back_Box_N", () =>
		{
			UIManager.Instance.LoadUI("UI/Title/Title", "Title");
			UIManager.Instance.DestoryUI("Settings");
		});
		AddButtonClickListener("Exit_Box_N", () =>
		{
			// ExitController is attached after loading, and its Start loads the settings and wires
			// the Yes/No buttons; this screen is not destroyed here.
			GameObject exit = UIManager.Instance.LoadUI("UI/Exit/Exit", "Exit");
			exit.AddComponent<ExitController>();
		});
	}

	// Use this for initialization
	void Start()
	{
		// Must run first, because init and show read lang and the stored values from this asset.
		gameSettings = ScriptableObjectUtil.GetGameSettings();
		init();
		BindEvent();
	}

	// Update is called once per frame
	void Update()
	{

	}
}
