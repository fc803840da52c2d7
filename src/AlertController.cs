/*
 * Drives a two-button confirm dialog. Start fills in the prompt and button labels and wires both
 * buttons and their hover styling. Update lets the keyboard move the highlight and press the
 * highlighted button. Mouse and keys share the focus field, which holds the widget name of the
 * highlighted box or null. The public text and callback fields are read only once, in Start, so
 * callers set them right after AddComponent and before Start runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AlertController : AbstractUI
{
    public static AlertController INSTANCE;
    public string tip;
    /// <summary>
    /// Both callbacks default to empty actions, so a button with no assigned handler does nothing
    /// when pressed.
    /// </summary>
    public UnityAction ok = () => { };
    public string okText = "确认";
    public UnityAction cancle = () => { };
    public string cancleText = "取消";
    private Color brown = new Color(0.48235294f, 0.3647059f, 0.24313726f);
    private string focus;

    void Start()
    {
        INSTANCE = this;
        UIManager.Instance.GetWidget(transform.name, "Tip_N").GetComponent<Text>().text = tip;
        UIManager.Instance.GetWidget(transform.name, "Yes_N").GetComponent<Text>().text = okText;
        UIManager.Instance.GetWidget(transform.name, "No_N").GetComponent<Text>().text = cancleText;

        AddButtonClickListener("Yes_Box_N", ok);
        AddButtonClickListener("No_Box_N", cancle);

        // Box names are built from these prefixes: "Yes" gives Yes_Box_N and its label Yes_N.
        var opts = new string[] { "No", "Yes" };
        for (int i = 0; i < opts.Length; i++)
        {
            // The loop variable is copied so each closure keeps its own index. Capturing i
            // directly would leave every handler using its final value.
            int index = i;
            GameObject obj = UIManager.Instance.GetWidget(transform.name, opts[i] + "_Box_N");
            AddEventInterface(opts[i] + "_Box_N", EventTriggerType.PointerEnter, (BaseEventData eventData) =>
              {
                  // Resets both boxes to the plain style (sprite 2, brown text, 212 by 44) before
                  // enlarging the hovered one (sprite 1, white text, 220 by 58), so only one box
                  // looks highlighted.
                  for (int j = 0; j < opts.Length; j++)
                  {
                      GameObject box = UIManager.Instance.GetWidget(transform.name, opts[j] + "_Box_N");
                      box.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Alert/common/common")[2];
                      box.transform.Find(opts[j] + "_N").GetComponent<Text>().color = brown;
                      box.GetComponent<RectTransform>().sizeDelta = new Vector2(212, 44);
                  }
                  obj.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Alert/common/common")[1];
                  obj.transform.Find(opts[index] + "_N").GetComponent<Text>().color = Color.white;
                  obj.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 58);
                  focus = opts[index] + "_Box_N";
              });
            AddEventInterface(opts[i] + "_Box_N", EventTriggerType.PointerExit, (BaseEventData eventData) =>
            {
                obj.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Alert/common/common")[2];
                obj.transform.Find(opts[index] + "_N").GetComponent<Text>().color = brown;
                obj.GetComponent<RectTransform>().sizeDelta = new Vector2(212, 44);
                // Leaving a box clears focus, so Enter does nothing until a box is hovered or
                // picked with the arrow keys again.
                focus = null;
            });
        }

    }

    void Update()
    {

        // Left or A highlights Yes and Right or D highlights No. Each restyles both boxes the same
        // way the hover handler does.
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            focus = "Yes_Box_N";
            GameObject box = UIManager.Instance.GetWidget(transform.name, "Yes_Box_N");
            box.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Alert/common/common")[1];
            box.transform.Find("Yes_N").GetComponent<Text>().color = Color.white;
            box.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 58);
            box = UIManager.Instance.GetWidget(transform.name, "No_Box_N");
            box.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Alert/common/common")[2];
            box.transform.Find("No_N").GetComponent<Text>().color = brown;
            box.GetComponent<RectTransform>().sizeDelta = new Vector2(212, 44);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            focus = "No_Box_N";
            GameObject box = UIManager.Instance.GetWidget(transform.name, "No_Box_N");
            box.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Alert/common/common")[1];
            box.transform.Find("No_N").GetComponent<Text>().color = Color.white;
            box.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 58);
            box = UIManager.Instance.GetWidget(transform.name, "Yes_Box_N");
            box.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Alert/common/common")[2];
            box.transform.Find("Yes_N").GetComponent<Text>().color = brown;
            box.GetComponent<RectTransform>().sizeDelta = new Vector2(212, 44);
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Z))
        {
            // With no highlighted box the confirm keys are ignored. Otherwise the button's onClick
            // runs, the same path as a mouse click.
            if (focus != null)
            {
                UIManager.Instance.GetWidget(transform.name, focus).GetComponent<Button>().onClick.Invoke();
            }
        }
    }
}
