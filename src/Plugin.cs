using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;

namespace TeltaFen
{
    /// <summary>
    /// 悠米面板。集中承载其它 mod 的设置界面,避免每个 mod 各自塞一个面板按钮挤在一起。
    /// 别的 mod 在这里注册一个页面(一段带标题和控件的内容),面板只负责显示、提供页签和按钮。
    /// 所有字按游戏当前语言切换:中文环境只看到中文,反之全英文。
    ///
    /// 接入最简单:BepInDependency.DependencyFlags.SoftDependency,然后调
    /// UIPanel.RegisterPage("你的ID","你的中文名","英文名")。
    /// 页面标题与文字都按游戏当前语言刷新,两种语言各传一个字符串即可;第二个参数为空时用第一个。
    ///
    /// Jalnomex Panel. Hosts the settings windows of other mods in one place instead of every
    /// mod adding a panel button of its own that piles up.
    /// Other mods register a page here - a block of content with a title and controls - and
    /// the panel only shows the window, draws the tabs and the button.
    /// </summary>
    [BepInPlugin(Guid, "TeltaFen", Version)]
    public class Plugin : BaseUnityPlugin
    {
        public const string Guid = "com.jalnomex.dsp.teltafen";
        public const string Version = "0.0.0";

        /// <summary>
        /// One instance per plugin id, so UnpatchSelf removes exactly the patches this plugin
        /// applied.
        /// </summary>
        private static readonly Harmony harmony = new Harmony(Guid);

        internal static ManualLogSource Log;
        internal static ConfigEntry<float> LauncherOffsetX;
        internal static ConfigEntry<float> LauncherOffsetY;

        private void Awake()
        {
            Log = Logger;

            LauncherOffsetX = Config.Bind("Launcher", "OffsetX", 0f,
                "Horizontal offset of the cat button relative to the screenshot button. | 小猫按钮相对截图按钮的水平偏移。");
            // Default 4 adds a small gap above the screenshot button on top of the height-based
            // offset in LauncherButton.
            LauncherOffsetY = Config.Bind("Launcher", "OffsetY", 4f,
                "Gap between the cat button and the screenshot button below it. | 小猫按钮与下方截图按钮的间距。");

            // Patches must be in place before the first game UI update, or the cat button would
            // never be created.
            harmony.PatchAll(typeof(Patches));
            // Seeds the language cache at load so early Pick calls do not start from the sentinel
            // value.
            L10n.Refresh();
        }

        private void OnDestroy()
        {
            harmony.UnpatchSelf();
        }
    }
}
