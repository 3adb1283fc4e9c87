// The host's part: starts the stand-in game, loads the plugin as BepInEx's chainloader would, loads
// one client mod, runs game UI frames and prints what the plugin shows after each step.
using System;
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using TeltaFen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Its GUID names the config file and its name labels the log lines; the base constructor reads it.
/// </summary>
[BepInPlugin("example.client", "Client", "1.0.0")]
public class ClientMod : BaseUnityPlugin
{
    internal static ConfigEntry<bool> Enabled;

    private void Awake()
    {
        Enabled = Config.Bind("General", "Enabled", false, "An example setting.");
        // OpenPage later uses this key; items show in the order added, so Main takes the window's
        // first toggle and last button.
        UIPanel.RegisterPage("example.client", "示例", "Example")
            .AddCheckbox(Enabled, "启用", "Enabled")
            .AddButton("说你好", "Say hello", () => Logger.LogInfo("hello from the page's button"))
            .AddLabel("一个示例页面", "An example page");
    }
}

public static class Program
{
    public static void Main()
    {
        GameStandIn.Start();
        var game = UIRoot.instance.uiGame;
        var manager = new GameObject("BepInEx_Manager");
        // Awake runs as each component is added, so the plugin starts before ClientMod registers
        // its page.
        var plugin = manager.AddComponent<Plugin>();
        manager.AddComponent<ClientMod>();
        game._OnUpdate();

        var shot = (RectTransform)game.gameMenu.buttonS.transform;
        var cat = shot.parent.Find("jalnomex-ui-harness-launcher");
        Console.WriteLine("== click the cat button");
        // The click only requests opening; the next frame builds and shows the window.
        cat.GetComponent<Button>().onClick.Invoke();
        game._OnUpdate();
        Show(game);
        Console.WriteLine("cat button at " + ((RectTransform)cat).anchoredPosition + ", screenshot button at " + shot.anchoredPosition);
        ShowTips(cat);

        Console.WriteLine("== toggle the checkbox");
        // Flipping isOn raises onValueChanged, which writes the entry: its default false becomes
        // True.
        Window(game).GetComponentsInChildren<Toggle>(false)[0].isOn ^= true;
        Console.WriteLine("entry Enabled = " + ClientMod.Enabled.Value);

        Console.WriteLine("== click the page's button");
        // Tabs precede the page's items and the page has one button, so the last active button is
        // the hello button.
        Window(game).GetComponentsInChildren<Button>(false).Last().onClick.Invoke();

        Console.WriteLine("== switch the game to Chinese");
        Localization.CurrentLanguageLCID = 2052;
        Localization.NotifyLanguageChange();
        game._OnUpdate();
        Show(game);
        ShowTips(cat);

        Console.WriteLine("== press F9");
        // The key stays down until the next frame ends, so that frame alone sees it and closes the
        // open panel.
        Input.Press(KeyCode.F9);
        game._OnUpdate();
        Console.WriteLine("panel open: " + UIPanel.IsOpen);

        Console.WriteLine("== open the page again, then end the game");
        UIPanel.OpenPage("example.client");
        game._OnUpdate();
        Console.WriteLine("panel open: " + UIPanel.IsOpen);
        GameMain.End();
        Console.WriteLine("panel open: " + UIPanel.IsOpen);

        Console.WriteLine("== unload the plugin, then press F9");
        // Destroy sends OnDestroy at once here, so the following F9 press shows whether the
        // plugin's hooks are gone.
        UnityEngine.Object.Destroy(plugin);
        Input.Press(KeyCode.F9);
        game._OnUpdate();
        Console.WriteLine("panel open: " + UIPanel.IsOpen + (UIPanel.IsOpen ? "" : " (F9 no longer reaches the panel)"));
    }

    /// <summary>
    /// Find checks direct children only; before a frame has built the window this fails.
    /// </summary>
    private static GameObject Window(UIGame game)
    {
        return game.transform.Find("jalnomex-panel").gameObject;
    }

    private static void Show(UIGame game)
    {
        var window = Window(game);
        Console.WriteLine("panel open: " + UIPanel.IsOpen + ", window shown: " + window.activeSelf + ", page " + UIPanel.CurrentPageKey);
        // Texts under inactive objects are skipped, so a hidden window lists none.
        Console.WriteLine("window: " + string.Join(" | ", window.GetComponentsInChildren<Text>(false).Select(t => t.text)));
        foreach (var toggle in window.GetComponentsInChildren<Toggle>(false))
            Console.WriteLine("checkbox: " + (toggle.isOn ? "[x]" : "[ ]"));
    }

    private static void ShowTips(Transform cat)
    {
        var tips = cat.GetComponent<UIButton>().tips;
        Console.WriteLine("cat tips: " + tips.tipTitle + " / " + tips.tipText + " (corner " + tips.corner + ")");
    }
}
