// Stand-in for the game's classes that the plugin names: its UI root, game UI, game menu with the
// screenshot button, localization and game end, and GameStandIn.Start, which starts it. The methods
// that the plugin patches are never inlined, or the patches might not run.
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    public static UIRoot instance;
    public UIGame uiGame;
}

public class UIGame : MonoBehaviour
{
    public UIGameMenu gameMenu;

    /// <summary>One game UI frame. The keys pressed for it are released at its end.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void _OnUpdate()
    {
        Input.EndFrame();
    }
}

public class UIGameMenu : MonoBehaviour
{
    public UIButton buttonS;
}

public class UIButton : MonoBehaviour
{
    public bool highlighted;
    public TipSettings tips;

    public struct TipSettings
    {
        public string tipTitle;
        public string tipText;
        public int corner;
    }
}

/// <summary>Marks a text that the game relabels on a language change.</summary>
public class Localizer : MonoBehaviour { }

public static class GameMain
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void End() { }
}

public static class Localization
{
    public static bool Loaded;
    public static int CurrentLanguageLCID;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void NotifyLanguageChange() { }
}

public static class DSPGame
{
    public static GameOption globalOption;
}

public struct GameOption
{
    public int languageLCID;
}

public static class GameStandIn
{
    /// <summary>Starts the game: its game UI with the screenshot button, localization loaded in English.</summary>
    public static void Start()
    {
        Localization.Loaded = true;
        Localization.CurrentLanguageLCID = 1033;
        DSPGame.globalOption.languageLCID = 1033;

        UIRoot.instance = new GameObject("UI Root", typeof(RectTransform)).AddComponent<UIRoot>();
        var game = UIRoot.instance.uiGame = Child("Game UI", UIRoot.instance.transform).AddComponent<UIGame>();
        game.gameMenu = Child("Game Menu", game.transform).AddComponent<UIGameMenu>();

        var shot = Child("button-s", game.gameMenu.transform);
        var rect = (RectTransform)shot.transform;
        rect.sizeDelta = new Vector2(40f, 40f);
        rect.anchoredPosition = new Vector2(-60f, 100f);
        shot.AddComponent<Image>();
        shot.AddComponent<Button>();
        game.gameMenu.buttonS = shot.AddComponent<UIButton>();
        Child("icon", rect).AddComponent<Image>();
        var text = Child("text", rect);
        text.AddComponent<Text>().text = "Screenshot";
        text.AddComponent<Localizer>();
    }

    private static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }
}
