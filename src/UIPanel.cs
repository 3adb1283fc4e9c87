using System;
using System.Collections.Generic;

namespace TeltaFen
{
    public static class UIPanel
    {
        /// <summary>
        /// Same value as Plugin.Guid, so client mods can name the dependency without referencing
        /// the plugin class.
        /// </summary>
        public const string Guid = Plugin.Guid;
        public const int ApiVersion = 3;

        /// <summary>
        /// Kept in registration order; tabs appear in the order mods registered.
        /// </summary>
        internal static readonly List<Page> Pages = new List<Page>();

        // 需要重建窗口时递增: 注册新页 / 页内加控件。
        // Increments whenever the window must rebuild: new page / new control.
        internal static int Revision;

        /// <summary>
        /// 注册一个页面。相同 key 重复注册返回已有页面 (不重复建标签)。
        /// Register a page. Re-registering the same key returns the existing page
        /// without duplicating the tab.
        /// </summary>
        /// <param name="key">页面唯一标识,用你的 mod 名做前缀避免冲突。 / Unique page id; prefix with your mod name to avoid clashes.</param>
        /// <param name="titleZh">中文页签标题。 / Chinese tab title.</param>
        /// <param name="titleEn">英文页签标题;留空则两种语言都用中文。 / English tab title; empty falls back to Chinese for both.</param>
        public static Page RegisterPage(string key, string titleZh, string titleEn)
        {
            // Null and empty keys are rejected because the key is the page's identity for FindPage
            // and OpenPage.
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("Page key must not be empty", "key");

            Page existing = FindPage(key);
            // Titles passed on a repeat registration are ignored; the first registration's titles
            // stay.
            if (existing != null) return existing;

            var page = new Page(key, titleZh, titleEn);
            Pages.Add(page);
            // Any change to the page list bumps Revision so the window knows to rebuild.
            Revision++;
            return page;
        }

        /// <summary>两种语言都用同一标题。 / Same title for both languages.</summary>
        public static Page RegisterPage(string key)
        {
            // The key doubles as the title in both languages.
            return RegisterPage(key, key, key);
        }

        /// <summary>
        /// 打开面板并切到指定页。
        /// Open the panel and switch to the page.
        /// </summary>
        public static void OpenPage(string key)
        {
            UI.PanelWindow.RequestOpen(key);
        }

        /// <summary>
        /// 打开 / 关闭面板。若当前已开且停在该页,则关闭。
        /// Toggle the panel. Closes if it is already open on this page.
        /// </summary>
        public static void TogglePage(string key)
        {
            // Compares against the current page so a second toggle for the same page closes, while
            // a toggle for another page switches to it.
            if (IsOpen && CurrentPageKey == key)
                Close();
            else
                OpenPage(key);
        }

        /// <summary>关闭面板。 / Close the panel.</summary>
        public static void Close()
        {
            UI.PanelWindow.Close();
        }

        /// <summary>面板是否打开。 / Whether the panel is open.</summary>
        public static bool IsOpen
        {
            get { return UI.PanelWindow.IsOpen; }
        }

        /// <summary>当前显示的页 key。 / Current page key.</summary>
        public static string CurrentPageKey
        {
            get { return UI.PanelWindow.CurrentPageKey; }
        }

        internal static Page FindPage(string key)
        {
            // Linear scan; the key comparison is ordinal and case-sensitive.
            foreach (Page p in Pages)
                if (p.Key == key) return p;
            return null;
        }
    }

    /// <summary>
    /// 一个页签。链式添加内容控件,添加后自动重建窗口。
    /// A tab. Controls are appended as a fluent chain; the window rebuilds automatically.
    /// </summary>
    public sealed class Page
    {
        public string Key { get; private set; }

        internal readonly string TitleZh;
        internal readonly string TitleEn;
        internal string Title { get { return L10n.Pick(TitleZh, TitleEn); } }
        internal readonly List<PageItem> Items = new List<PageItem>();

        internal Page(string key, string titleZh, string titleEn)
        {
            Key = key;
            // A null Chinese title falls back to the key; an empty one is kept as is.
            TitleZh = titleZh ?? key;
            // Null or empty English title reuses the Chinese one, e.g. ("a.b", "设置", "") shows 设置
            // in both languages.
            TitleEn = string.IsNullOrEmpty(titleEn) ? TitleZh : titleEn;
        }

        /// <summary>
        /// 添加一个复选框,绑定到一个 ConfigEntry&lt;bool&gt;。
        /// Add a checkbox bound to a ConfigEntry&lt;bool&gt;.
        /// </summary>
        public Page AddCheckbox(BepInEx.Configuration.ConfigEntry<bool> entry, string labelZh, string labelEn)
        {
            if (entry == null) throw new ArgumentNullException("entry");
            return Add(new CheckboxItem(entry, labelZh, labelEn));
        }

        /// <summary>两种语言用同一标签。 / Same label for both languages.</summary>
        public Page AddCheckbox(BepInEx.Configuration.ConfigEntry<bool> entry, string label)
        {
            return AddCheckbox(entry, label, label);
        }

        /// <summary>
        /// 添加一个按钮,点击时调用 onClick。
        /// Add a clickable button that calls onClick.
        /// </summary>
        public Page AddButton(string labelZh, string labelEn, Action onClick)
        {
            // Width 0 is passed when no explicit width is given.
            return AddButton(labelZh, labelEn, onClick, 0f);
        }

        /// <summary>两种语言用同一标签。 / Same label for both languages.</summary>
        public Page AddButton(string label, Action onClick)
        {
            return AddButton(label, label, onClick, 0f);
        }

        /// <summary>
        /// 带显式宽度的按钮。
        /// Button with an explicit width.
        /// </summary>
        public Page AddButton(string labelZh, string labelEn, Action onClick, float width)
        {
            // Labels may be null, but a button must have an action.
            if (onClick == null) throw new ArgumentNullException("onClick");
            return Add(new ButtonItem(labelZh, labelEn, onClick, width));
        }

        /// <summary>两种语言用同一标签。 / Same label for both languages.</summary>
        public Page AddButton(string label, Action onClick, float width)
        {
            return AddButton(label, label, onClick, width);
        }

        /// <summary>
        /// 添加一行只读文字。
        /// Add a line of read-only text.
        /// </summary>
        public Page AddLabel(string textZh, string textEn)
        {
            return Add(new LabelItem(textZh, textEn));
        }

        /// <summary>两种语言用同一文字。 / Same text for both languages.</summary>
        public Page AddLabel(string text)
        {
            return AddLabel(text, text);
        }

        private Page Add(PageItem item)
        {
            Items.Add(item);
            // Every added control bumps the shared Revision, so a chain of three Add calls raises
            // it by three.
            UIPanel.Revision++;
            return this;
        }
    }

    internal abstract class PageItem
    {
        public readonly string TextZh;
        public readonly string TextEn;
        // 当前界面语言下显示的文字。
        // Text shown under the active UI language.
        public string Text { get { return L10n.Pick(TextZh, TextEn); } }

        protected PageItem(string zh, string en)
        {
            // Null text becomes empty so Text never returns null.
            TextZh = zh ?? "";
            // Empty English text falls back to the Chinese text.
            TextEn = string.IsNullOrEmpty(en) ? TextZh : en;
        }
    }

    internal sealed class CheckboxItem : PageItem
    {
        public readonly BepInEx.Configuration.ConfigEntry<bool> Entry;
        public CheckboxItem(BepInEx.Configuration.ConfigEntry<bool> entry, string labelZh, string labelEn) : base(labelZh, labelEn)
        {
            Entry = entry;
        }
    }

    internal sealed class ButtonItem : PageItem
    {
        public readonly Action OnClick;
        public readonly float Width;
        public ButtonItem(string labelZh, string labelEn, Action onClick, float width) : base(labelZh, labelEn)
        {
            OnClick = onClick;
            Width = width;
        }
    }

    internal sealed class LabelItem : PageItem
    {
        public LabelItem(string textZh, string textEn) : base(textZh, textEn) { }
    }
}
