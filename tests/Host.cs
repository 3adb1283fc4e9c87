/*
 * Sets up the game, the plugin and a second client plugin once per test run, for every test class
 * to share. The static constructor writes the plugin's config file first, so the plugin reads the
 * launcher offsets when it loads. Then it creates the plugin and runs one frame. The tests drive
 * the game with Frame and Language, and read the launcher button, the panel window and its visible
 * texts through the helpers below.
 */
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The plugin's state is static, as in the game: the tests share one game and run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TeltaFen.Tests
{
    /// <summary>
    /// An empty plugin that exists only for its Config, in which the tests bind their own entries.
    /// </summary>
    [BepInPlugin("tests.client", "Client", "1.0.0")]
    public class ClientMod : BaseUnityPlugin { }

    /// <summary>Starts the stand-in game and the plugin once, as the example does.</summary>
    internal static class Host
    {
        /// <summary>
        /// LauncherTests expects these to be added to the screenshot button's position; they reach
        /// the plugin only through the file written below.
        /// </summary>
        public const float OffsetX = 12f;
        public const float OffsetY = 6f;
        public static readonly UIGame Game;
        public static readonly ConfigFile Config;
        /// <summary>
        /// Not readonly, because PluginTests destroys the plugin and Load replaces it.
        /// </summary>
        public static Plugin Plugin;

        static Host()
        {
            Directory.CreateDirectory(Path.Combine("BepInEx", "config"));
            // The path is relative to the working directory. For example, the body reads "OffsetX
            // = 12" and "OffsetY = 6" under [Launcher].
            File.WriteAllText(Path.Combine("BepInEx", "config", Plugin.Guid + ".cfg"),
                "# written by the tests\n[Launcher]\nOffsetX = " + OffsetX + "\nOffsetY = " + OffsetY + "\n");
            GameStandIn.Start();
            Game = UIRoot.instance.uiGame;
            Load();
            Config = new GameObject("client").AddComponent<ClientMod>().Config;
            // Tests such as CatIconCutsOutCornersAndEyes read Host.Cat without calling Frame, so
            // they see the state after this update.
            Frame();
        }

        public static void Load()
        {
            // Adds the plugin to a new GameObject on every call.
            Plugin = new GameObject("BepInEx_Manager").AddComponent<Plugin>();
        }

        public static void Frame()
        {
            // Keys queued with Input.Press take effect here.
            Game._OnUpdate();
        }

        public static void Language(int lcid)
        {
            // The LCID must be set before the notification, so that listeners read the new
            // language.
            Localization.CurrentLanguageLCID = lcid;
            Localization.NotifyLanguageChange();
        }

        public static RectTransform Cat
        {
            get { return (RectTransform)Game.gameMenu.buttonS.transform.parent.Find("jalnomex-ui-harness-launcher"); }
        }

        public static GameObject Window
        {
            // Throws if the panel has not been built yet, so callers open it and run a frame
            // first.
            get { return Game.transform.Find("jalnomex-panel").gameObject; }
        }

        public static string[] Texts()
        {
            // Inactive objects are skipped, and the order follows the hierarchy: the tests expect
            // the title, then the tabs, then the page items.
            return Window.GetComponentsInChildren<Text>(false).Select(t => t.text).ToArray();
        }
    }
}
