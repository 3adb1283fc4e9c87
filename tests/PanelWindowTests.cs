/*
 * Exercises the panel window through the plugin's static UIPanel API. The static constructor
 * registers two pages once for the whole class. The tests then open, toggle and close the panel,
 * and read the window's active texts, toggles and buttons after a frame. Because the state is
 * static and shared, each test closes the panel or restores the language before it ends. Pages
 * registered by other test classes also appear as tabs, so counts are read at run time.
 */
using System.Linq;
using BepInEx.Configuration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TeltaFen.Tests
{
    public class PanelWindowTests
    {
        /// <summary>
        /// Starts as false, and the toggle test expects it to become true once the checkbox is
        /// switched on.
        /// </summary>
        private static readonly ConfigEntry<bool> entry = Host.Config.Bind("Panel", "Enabled", false, "");
        /// <summary>
        /// Counts presses of the page button. It is static because the lambda outlives any one test
        /// instance.
        /// </summary>
        private static int clicks;

        static PanelWindowTests()
        {
            // Registration happens once here. A repeated key would return the existing page rather
            // than add items again.
            UIPanel.RegisterPage("panel.main", "主页", "Main")
                .AddCheckbox(entry, "启用", "Enabled")
                .AddButton("按钮", "Press", () => clicks++)
                .AddLabel("说明", "Notes");
            UIPanel.RegisterPage("panel.other", "其他", "Other").AddLabel("Other page");
        }

        [Fact]
        public void CatAndF9ToggleThePanelOnTheLastPage()
        {
            // Opening "panel.other" and then closing leaves it as the last page, and the launcher
            // click reopens it.
            UIPanel.OpenPage("panel.other");
            UIPanel.Close();
            Host.Cat.GetComponent<Button>().onClick.Invoke();
            Assert.True(UIPanel.IsOpen);
            Assert.Equal("panel.other", UIPanel.CurrentPageKey);
            // IsOpen changes at once, but the window's active state only follows in the next
            // frame.
            Host.Frame();
            Assert.True(Host.Window.activeSelf);

            Input.Press(KeyCode.F9);
            Host.Frame();
            Assert.False(UIPanel.IsOpen);
            Assert.False(Host.Window.activeSelf);
            Input.Press(KeyCode.F9);
            Host.Frame();
            Assert.True(Host.Window.activeSelf);
            // A launcher click closes the panel without needing a frame.
            Host.Cat.GetComponent<Button>().onClick.Invoke();
            Assert.False(UIPanel.IsOpen);
        }

        [Fact]
        public void PageShowsTitleTabsAndWorkingItems()
        {
            UIPanel.OpenPage("panel.main");
            Host.Frame();
            var texts = Host.Texts();
            // Pages can hold pages registered by other tests, so the tab count is read here and
            // not fixed.
            int pages = UIPanel.Pages.Count;
            Assert.Equal("Jalnomex Panel", texts[0]);
            Assert.Equal(UIPanel.Pages.Select(p => p.Title), texts.Skip(1).Take(pages));
            // Only the current page's items follow the tabs, in the order they were added.
            Assert.Equal(new[] { "Enabled", "Press", "Notes" }, texts.Skip(1 + pages));

            var toggle = Host.Window.GetComponentsInChildren<Toggle>(false).Single();
            Assert.False(toggle.isOn);
            // Setting the toggle writes straight through to the bound config entry.
            toggle.isOn = true;
            Assert.True(entry.Value);
            var buttons = Host.Window.GetComponentsInChildren<Button>(false);
            // The item button comes after every tab button, so it is the last one.
            buttons.Last().onClick.Invoke();
            Assert.Equal(1, clicks);

            // A tab shows its page in the next frame.
            buttons[UIPanel.Pages.IndexOf(UIPanel.FindPage("panel.other"))].onClick.Invoke();
            Host.Frame();
            Assert.Equal("Other page", Host.Texts().Last());
            UIPanel.Close();
        }

        [Fact]
        public void TogglePageClosesOnTheSameKeyAndSwitchesOnAnother()
        {
            UIPanel.Close();
            UIPanel.TogglePage("panel.main");
            Assert.True(UIPanel.IsOpen);
            UIPanel.TogglePage("panel.other");
            Assert.True(UIPanel.IsOpen);
            Assert.Equal("panel.other", UIPanel.CurrentPageKey);
            UIPanel.TogglePage("panel.other");
            Assert.False(UIPanel.IsOpen);

            // An unknown key falls back to the first registered page rather than failing.
            UIPanel.OpenPage("no.such.page");
            Assert.Equal(UIPanel.Pages[0].Key, UIPanel.CurrentPageKey);
            UIPanel.Close();
        }

        [Fact]
        public void ControlAddedWhileOpenAppearsNextFrameAndGameEndCloses()
        {
            var page = UIPanel.RegisterPage("panel.grow");
            UIPanel.OpenPage("panel.grow");
            Host.Frame();
            // The label is added while the window is showing; it must not appear until the next
            // frame rebuilds the page.
            page.AddLabel("late");
            Assert.DoesNotContain("late", Host.Texts());
            Host.Frame();
            Assert.Contains("late", Host.Texts());

            // Ending the game closes the panel and hides the window without a frame.
            GameMain.End();
            Assert.False(UIPanel.IsOpen);
            Assert.False(Host.Window.activeSelf);
        }

        [Fact]
        public void LanguageSwitchRelabelsCatAndWindow()
        {
            UIPanel.OpenPage("panel.main");
            Host.Frame();
            var window = Host.Window;
            // A notification without a language change must keep the same window object rather
            // than rebuild it.
            Localization.NotifyLanguageChange();
            Assert.Same(window, Host.Window);

            // With 2052, the launcher tip and the window texts switch to the first of each text
            // pair.
            Host.Language(2052);
            Assert.Equal("悠米面板(F9)", Host.Cat.GetComponent<UIButton>().tips.tipTitle);
            Assert.Equal("悠米面板", Host.Texts()[0]);
            Assert.Contains("主页", Host.Texts());
            Assert.Contains("启用", Host.Texts());
            // Restores 1033 so that later tests see the second texts again.
            Host.Language(1033);
            UIPanel.Close();
        }
    }
}
