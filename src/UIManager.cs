/*
 * Registry of UI widgets keyed by panel name, then widget name, filled by UIBehavior and read
 * through GetWidget. Panel names have "(Clone)" stripped on registration, panel removal and
 * lookup, so an instantiated prefab maps to its plain name. LoadUI reuses a registered panel by
 * reactivating its Root_N widget, and otherwise instantiates the prefab under the main canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    private GameObject MainCanvas;

    // widgets
    private Dictionary<string, Dictionary<string, GameObject>> allWidget;

    private UIManager() { }

    private void Awake()
    {
        // allWidget is created here, so any registration has to come after this Awake.
        Instance = this;
        MainCanvas = Main.getMainCanvas();
        allWidget = new Dictionary<string, Dictionary<string, GameObject>>();
    }

    public void RegistGameObject(string panelName, string widgetName, GameObject obj)
    {
        panelName = panelName.Replace("(Clone)", "");
        if (!allWidget.ContainsKey(panelName))
        {
            allWidget.Add(panelName, new Dictionary<string, GameObject>());
        }
        else if (allWidget[panelName].ContainsKey(widgetName))
        {
            // A second widget with the same name in a panel is ignored, and the first one stays
            // registered.
            return;
        }
        allWidget[panelName].Add(widgetName, obj);
    }

    public void UnRegistGameObject(string panelName, string widgetName)
    {
        if (allWidget.ContainsKey(panelName))
        {
            if (allWidget[panelName].ContainsKey(widgetName))
            {
                allWidget[panelName].Remove(widgetName);
            }
        }
    }
    public void UnRegistGameObject(string panelName)
    {
        panelName = panelName.Replace("(Clone)", "");
        if (allWidget.ContainsKey(panelName))
        {
            allWidget.Remove(panelName);
        }
    }

    public GameObject GetWidget(string panelName, string widgetName)
    {
        panelName = panelName.Replace("(Clone)", "");
        if (allWidget.ContainsKey(panelName) && allWidget[panelName].ContainsKey(widgetName))
        {
            return allWidget[panelName][widgetName];
        }
        else
        {
            Debug.Log("未找到widget：" + panelName + "->" + widgetName);
            // When the panel or the widget is missing, the pair is logged and null is returned.
            return null;
        }
    }


    #region LoadUI 加载UI
    public GameObject LoadUI(string path, string panelName)
    {
        GameObject UIPanel;
        if (allWidget.ContainsKey(panelName))
        {
            UIPanel = GetWidget(panelName, "Root_N");
            UIPanel.SetActive(true);
            // Root_N is taken to be a direct child of the panel object, so its parent is what gets
            // returned.
            UIPanel = UIPanel.transform.parent.gameObject;
        }
        else
        {
            var prefab = Resources.Load<GameObject>(path);
            UIPanel = GameObject.Instantiate(prefab);
            // The instance is named panelName so that later calls can look the panel up by that
            // name.
            UIPanel.name = panelName;
            UIPanel.transform.SetParent(MainCanvas.transform, false);
        }
        UIPanel.transform.SetAsLastSibling();//把UIPanel放到MainCanvas的最后边
        return UIPanel;
    }
    #endregion

    #region DestoryUI 销毁UI
    public void DestoryUI(string panelName)
    {
        GameObject UIPanel = GetWidget(panelName, "Root_N");
        if (UIPanel != null)
        {
            // The registry entry is removed before the panel, which is Root_N's parent, is
            // destroyed.
            UnRegistGameObject(panelName);
            GameObject.Destroy(UIPanel.transform.parent.gameObject);
        }
    }
    #endregion

    #region HasUI 判断是否已经加载UI
    public bool HasUI(string panelName)
    {
        // Checks the key as given, without stripping "(Clone)".
        return allWidget.ContainsKey(panelName);
    }
    #endregion
}
