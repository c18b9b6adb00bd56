/*
 * Lives on the UI root. It creates each panel from Resources the first time it is opened, reuses
 * it by name after that, and keeps a stack of open panels. A full-screen open exits every other
 * open panel, while a pop-up goes on top. CloseCurrentPanel pops one panel, and CloseSomePanel
 * pops until a full-screen panel is on top. instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public enum OpenPanelType
{
    Open_Mul,           //全屏界面：先隐藏所有已打开的界面
    Open_NotDisable     //弹出界面：盖在已打开的界面上
}

//UI管理器，挂在UI根节点上
public class PanelManager : MonoBehaviour
{
    public static PanelManager instance;

    public UIMain uiMain;
    public UIBattle uiBattle;
    public UIH_Battle uIH_Battle;
    public UILoopBattle uILoopBattle;
    public UISettlement uiSettlement;
    public UILoopResult uILoopResult;
    public UIH_BattleResult uIH_BattleResult;
    public UIShopPanel uIShopPanel;
    public UISetting _UISetting;

    private Dictionary<string, BaseView> panels = new Dictionary<string, BaseView>();
    private HashSet<BaseView> fullPanels = new HashSet<BaseView>();
    //已打开的界面，栈顶在末尾
    private List<BaseView> openPanels = new List<BaseView>();

    void Awake()
    {
        instance = this;
    }

    public T OpenPanel<T>(string name, string path, OpenPanelType type, bool b, CommonWorkFlow.Callback cb, bool b2) where T : BaseView
    {
        BaseView view;
        if (!panels.TryGetValue(name, out view))
        {
            // On first open, the prefab is created under this transform and cached. It is also
            // stored in every public field of type T, so OpenPanel<UIShopPanel> fills uIShopPanel.
            GameObject go = Instantiate(Resources.Load<GameObject>(path), transform);
            go.name = name;
            view = go.GetComponent<T>();
            panels.Add(name, view);
            foreach (var field in GetType().GetFields())
            {
                if (field.FieldType == typeof(T))
                {
                    field.SetValue(this, view);
                }
            }
        }
        if (type == OpenPanelType.Open_Mul)
        {
            // A panel opened full-screen once stays in this set, so CloseSomePanel stops at it
            // even if it was later opened as a pop-up.
            fullPanels.Add(view);
            foreach (BaseView v in openPanels)
            {
                // The panel being opened is spared OnExit here, then gets OnEnter again below.
                if (v != view)
                {
                    v.OnExit();
                }
            }
            openPanels.Clear();
        }
        // Removing before adding moves an already open panel to the top instead of listing it
        // twice.
        openPanels.Remove(view);
        openPanels.Add(view);
        // The last sibling draws over the other panels.
        view.transform.SetAsLastSibling();
        view.OnEnter();
        if (cb != null)
        {
            cb();
        }
        return (T)view;
    }

    public void CloseCurrentPanel()
    {
        if (openPanels.Count > 0)
        {
            BaseView view = openPanels[openPanels.Count - 1];
            openPanels.RemoveAt(openPanels.Count - 1);
            view.OnExit();
        }
    }

    //关闭最后一个全屏界面之上的弹出界面
    public void CloseSomePanel()
    {
        // A stack of [Main full-screen, Shop, Setting] closes Setting, then Shop, and stops at
        // Main. With no full-screen panel open, it empties the stack.
        while (openPanels.Count > 0 && !fullPanels.Contains(openPanels[openPanels.Count - 1]))
        {
            CloseCurrentPanel();
        }
    }
}
