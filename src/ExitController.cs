using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExitController : AbstractUI
{
	public static ExitController INSTANCE;
	private GameSettings gameSettings;
	private AbstractStatus roomStatus;
	private string focus;

	public void Init()
	{
		PlayerController playerController = Main.getPlayer().GetComponent<PlayerController>();
		if (playerController)
			playerController.move = false;
		UIManager.Instance.GetWidget(this.transform.name, "Tip_N").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Exit/" + gameSettings.lang + "/word")[2];
		UIManager.Instance.GetWidget(this.transform.name, "Yes_N").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Exit/" + gameSettings.lang + "/word")[4];
		UIManager.Instance.GetWidget(this.transform.name, "No_N").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Exit/" + gameSettings.lang + "/word")[3];
	}

	public void BindEvent()
	{
		string[] options = { "No", "Yes" };
		for (int i = 0; i < options.Length; i++)
		{
			int op = i;
			var image = UIManager.Instance.GetWidget(this.transform.name, options[op] + "_N");
			AddEventInterface(options[op] + "_Box_N", EventTriggerType.PointerEnter, (BaseEventData eventData) =>
			{
				for (int j = 0; j < options.Length; j++)
				{
					var tmpImage = UIManager.Instance.GetWidget(transform.name, options[j] + "_N");
					tmpImage.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Exit/" + gameSettings.lang + "/word")[j + 3];
					tmpImage.transform.parent.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Exit/common")[2];
					tmpImage.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(212, 44);
				}
				image.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Exit/" + gameSettings.lang + "/word")[op];
				image.transform.parent.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Exit/common")[1];
				image.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 58);
				this.focus = options[op] + "_Box_N";
			});
			AddEventInterface(options[op] + "_Box_N", EventTriggerType.PointerExit, (BaseEventData eventData) =>
			{
				image.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Exit/" + gameSettings.lang + "/word")[op + 3];
				image.transform.parent.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Exit/common")[2];
				image.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(212, 44);
				this.focus = null;
			});
		}
		AddButtonClickListener("Yes_Box_N", () =>
		{
			Main.ExitGame();
			UIManager.Instance.DestoryUI("Exit");
			Quit();
		});
		AddButtonClickListener("No_Box_N", () =>
		{
			PlayerController playerController = Main.getPlayer().GetComponent<PlayerController>();
			if (playerController)
				playerController.move = true;
			UIManager.Instance.DestoryUI("Exit");
		});
	}

	public void Quit()
	{
		#if UNITY_EDITOR
		UnityEditor.EditorApplication.isPlaying = false; 
		#else  
		Application.Quit(); 
		#endif 
	}

	private void Start()
	{
		INSTANCE = this;
		gameSettings = ScriptableObjectUtil.GetGameSettings();
		Init();
		BindEvent();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) //移动到左选项
		{
			focus = "Yes_Box_N";
			var tmpImage = UIManager.Instance.GetWidget(transform.name, "Yes_N");
			tmpImage.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Exit/" + gameSettings.lang + "/word")[1];
			tmpImage.transform.parent.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Exit/common")[1];
			tmpImage.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 58);
			tmpImage = UIManager.Instance.GetWidget(transform.name, "No_N");
			tmpImage.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Exit/" + gameSettings.lang + "/word")[3];
			tmpImage.transform.parent.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Exit/common")[2];
			tmpImage.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(212, 44);
		}
		if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) //移动到右选项
		{
			focus = "No_Box_N";
			var tmpImage = UIManager.Instance.GetWidget(transform.name, "No_N");
			tmpImage.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Exit/" + gameSettings.lang + "/word")[0];
			tmpImage.transform.parent.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Exit/common")[1];
			tmpImage.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 58);
			tmpImage = UIManager.Instance.GetWidget(transform.name, "Yes_N");
			tmpImage.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Exit/" + gameSettings.lang + "/word")[4];
			tmpImage.transform.parent.GetComponent<Button>().image.sprite = Resources.LoadAll<Sprite>("UI/Exit/common")[2];
			tmpImage.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(212, 44);
		}
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Z)) //确认
		{
			if (focus != null)
				UIManager.Instance.GetWidget(transform.name, focus).GetComponent<Button>().onClick.Invoke();
		}
	}
}
