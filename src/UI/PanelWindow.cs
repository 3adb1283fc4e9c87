using UnityEngine;
using UnityEngine.UI;

namespace TeltaFen.UI
{
    /// <summary>
    /// 面板窗口: 每个游戏 UI 帧驱动猫按钮和 F9;窗口按需建在游戏 UI 下,显示标题、页签和当前页的控件。
    /// The panel window: every game UI frame drives the cat button and F9; the window is built
    /// under the game UI when needed and shows the title, the tabs and the current page's controls.
    /// </summary>
    internal static class PanelWindow
    {
        private const float Width = 560f;
        private const float Height = 420f;
        private const float Margin = 12f;
        private const float RowHeight = 28f;
        private const float Spacing = 6f;
        private const float ButtonWidth = 120f;

        private static GameObject window;
        private static bool open;
        // Kept after closing, so the next toggle opens the page shown last.
        private static string currentKey;
        // What the window was built from; when either differs, the next frame rebuilds it.
        private static int builtRevision;
        private static string builtKey;

        public static bool IsOpen { get { return open; } }
        public static string CurrentPageKey { get { return currentKey; } }

        /// <summary>
        /// 每个游戏 UI 帧: 猫按钮、F9, 以及打开时按需重建并显示窗口。
        /// Every game UI frame: the cat button, F9, and while open the window, rebuilt when needed.
        /// </summary>
        public static void OnGameUiUpdate()
        {
            LauncherButton.Update(Toggle);
            if (Input.GetKeyDown(KeyCode.F9))
                Toggle();
            if (!open)
                return;
            if (window == null || builtRevision != UIPanel.Revision || builtKey != currentKey)
                Build();
            window.SetActive(true);
        }

        /// <summary>
        /// 打开到指定页;没有这个页时打开第一页。窗口在下一帧显示。
        /// Open on the page, or on the first page when no page has the key. The window shows it in
        /// the next frame.
        /// </summary>
        public static void RequestOpen(string key)
        {
            var page = UIPanel.FindPage(key) ?? (UIPanel.Pages.Count > 0 ? UIPanel.Pages[0] : null);
            currentKey = page != null ? page.Key : null;
            open = true;
        }

        /// <summary>关闭面板, 窗口立即隐藏。 / Close the panel; the window hides at once.</summary>
        public static void Close()
        {
            open = false;
            if (window != null)
                window.SetActive(false);
        }

        public static void OnGameEnd()
        {
            Close();
        }

        /// <summary>按新语言重建窗口。 / Rebuild the window in the new language.</summary>
        public static void OnLanguageChanged()
        {
            if (window != null)
                Build();
        }

        private static void Toggle()
        {
            if (open)
                Close();
            else
                RequestOpen(currentKey);
        }

        private static void Build()
        {
            if (window != null)
                Object.Destroy(window);
            window = Widgets.Create("jalnomex-panel", UIRoot.instance.uiGame.transform, Vector2.zero, new Vector2(Width, Height));
            // Centred on the game UI; its children are placed from its top-left corner.
            var rect = (RectTransform)window.transform;
            rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0.5f, 0.5f);
            window.AddComponent<Image>().color = new Color(0.08f, 0.12f, 0.18f, 0.95f);

            var row = new Vector2(Width - 2f * Margin, RowHeight);
            float y = Margin;
            Widgets.Label(rect, L10n.Pick("悠米面板", "Jalnomex Panel"), new Vector2(Margin, y), row).fontSize = 18;
            y += RowHeight + Spacing;
            float x = Margin;
            foreach (var page in UIPanel.Pages)
            {
                // Tabs wrap onto a new row when the window is full.
                if (x + ButtonWidth > Width - Margin)
                {
                    x = Margin;
                    y += RowHeight + Spacing;
                }
                var key = page.Key;
                var tab = Widgets.Button(rect, page.Title, new Vector2(x, y), new Vector2(ButtonWidth, RowHeight), () => RequestOpen(key));
                if (key == currentKey)
                    tab.targetGraphic.color = new Color(0.36f, 0.56f, 0.78f, 1f);
                x += ButtonWidth + Spacing;
            }
            y += RowHeight + 2f * Spacing;

            var current = UIPanel.FindPage(currentKey);
            if (current != null)
            {
                foreach (var item in current.Items)
                {
                    var topLeft = new Vector2(Margin, y);
                    var checkbox = item as CheckboxItem;
                    var button = item as ButtonItem;
                    if (checkbox != null)
                        Widgets.Toggle(rect, item.Text, checkbox.Entry.Value, topLeft, row, value => checkbox.Entry.Value = value);
                    else if (button != null)
                        Widgets.Button(rect, item.Text, topLeft, new Vector2(button.Width > 0f ? button.Width : ButtonWidth, RowHeight), () => button.OnClick());
                    else
                        Widgets.Label(rect, item.Text, topLeft, row);
                    y += RowHeight + Spacing;
                }
            }

            builtRevision = UIPanel.Revision;
            builtKey = currentKey;
            window.SetActive(open);
        }
    }
}
