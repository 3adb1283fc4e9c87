using System;
using BepInEx.Logging;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaFen.UI
{
    /// <summary>
    /// 猫按钮: 截图按钮的克隆,放在截图按钮上方,随截图按钮一起显示 / 隐藏,图标换成白色猫头,
    /// 点击时调用传入的回调。
    ///
    /// The cat button: a clone of the screenshot button placed above it, shown and
    /// hidden together with it, with a white cat head as its icon; a click invokes
    /// the given callback.
    /// </summary>
    internal static class LauncherButton
    {
        private static GameObject root;
        private static RectTransform rect;
        private static RectTransform photoRect;
        /// <summary>
        /// After one failed creation the button is never retried, so a broken UI does not throw
        /// every frame.
        /// </summary>
        private static bool failed;

        /// <param name="onClick">点击时调用 / Invoked when clicked.</param>
        public static void Update(Action onClick)
        {
            if (failed)
                return;

            if (root == null)
            {
                try { Create(onClick); }
                catch (Exception e)
                {
                    failed = true;
                    Plugin.Log.LogError("Failed to create the cat button: " + e);
                    return;
                }
            }

            // Stays null if Create failed before finding the screenshot button.
            if (photoRect == null)
                return;

            // 截图按钮隐藏时猫一起隐藏;位置跟随截图按钮,按配置偏移。
            // Hide the cat with the screenshot button; follow its position plus the configured offset.
            if (root.activeSelf != photoRect.gameObject.activeSelf)
                root.SetActive(photoRect.gameObject.activeSelf);

            // Offset is three quarters of the screenshot button's scaled height plus the
            // configured gap, e.g. height 40 at scale 1 with gap 4 gives 34.
            float gap = photoRect.rect.height * photoRect.localScale.y * 0.75f + Plugin.LauncherOffsetY.Value;
            // Set every update, so moves of the screenshot button are followed immediately.
            rect.anchoredPosition = photoRect.anchoredPosition + new Vector2(Plugin.LauncherOffsetX.Value, gap);
        }

        private static void Create(Action onClick)
        {
            var shotButton = UIRoot.instance.uiGame.gameMenu.buttonS;
            photoRect = (RectTransform)shotButton.transform;
            // Parented next to the screenshot button, without keeping world position, so both
            // share one coordinate space.
            root = UnityEngine.Object.Instantiate(shotButton.gameObject, photoRect.parent, false);
            root.name = "jalnomex-ui-harness-launcher";
            rect = (RectTransform)root.transform;

            // Localizer 会在游戏切换语言时覆盖克隆上的文字,故移除。
            // Localizers would overwrite the clone's text whenever the game language
            // switches, so they are removed.
            Widgets.StripLocalizers(root);
            // 忽略外部布局组,位置由 Update 同步。
            // Ignore the surrounding layout group; Update drives the position.
            var layoutElement = root.GetComponent<LayoutElement>() ?? root.AddComponent<LayoutElement>();
            layoutElement.ignoreLayout = true;

            // 换掉从截图按钮克隆来的点击事件,点击只调用 onClick。
            // Replace the click listeners cloned from the screenshot button so a click
            // only calls onClick.
            var button = root.GetComponent<Button>();
            // A fresh event replaces every cloned listener, including persistent ones that
            // RemoveAllListeners would leave.
            button.onClick = new Button.ButtonClickedEvent();
            // The lambda calls onClick each time it fires.
            button.onClick.AddListener(() => onClick());

            // 清掉克隆来的高亮状态,并换上自己的提示文字。
            // Clear the cloned highlight state and set our own tips.
            var uiButton = root.GetComponent<UIButton>();
            if (uiButton != null)
            {
                uiButton.highlighted = false;
                ApplyTips(uiButton);
            }

            var icon = FindIcon(root.transform);
            if (icon != null)
            {
                icon.sprite = CatIcon.Get();
                icon.overrideSprite = null;
                icon.preserveAspect = true;
                icon.enabled = true;
            }
            else
            {
                // 只警告, 不报错: 没有图标时按钮仍可见可点。
                // Warning only: without an icon the button is still visible and clickable.
                Plugin.Log.LogWarning("Screenshot button has no icon image; the cat button shows without an icon.");
            }

            // Starts with the same visibility as the screenshot button; Update keeps it in sync.
            root.SetActive(shotButton.gameObject.activeSelf);
        }

        /// <summary>
        /// 按当前游戏语言重设按钮 tips 的标题与提示文字。
        /// Re-pick the button tips for the game's current language.
        /// </summary>
        public static void ApplyLanguage()
        {
            // Nothing to relabel before the button exists.
            if (root == null) return;
            var uiButton = root.GetComponent<UIButton>();
            if (uiButton != null) ApplyTips(uiButton);
        }

        private static void ApplyTips(UIButton uiButton)
        {
            uiButton.tips.tipTitle = L10n.Pick("悠米面板(F9)", "Jalnomex Panel (F9)");
            uiButton.tips.tipText = L10n.Pick("一些mod的面板入口", "Entry to some mod panels");
            // 未设角 (corner == 0) 时指定提示框位置, 设过的角保留。
            // Set the tips corner only when none is set.
            if (uiButton.tips.corner == 0)
                uiButton.tips.corner = 7;
        }

        /// <summary>
        /// 找主图标: 优先叫 icon 的子 Image, 否则第一个子 Image, 再不行用按钮自身的 Image。
        /// Find the main icon: a child Image named icon first, else the first child Image,
        /// else the button's own Image.
        /// </summary>
        private static Image FindIcon(Transform t)
        {
            Image fallback = null;
            foreach (var img in t.GetComponentsInChildren<Image>(true))
            {
                // The button's own Image is the background; it is only used when no child Image
                // exists.
                if (img.transform == t) continue; // 跳过背景层 / skip the background layer
                // Substring match, so names such as "icon-bg" also qualify; the first match in
                // hierarchy order wins.
                if (img.gameObject.name.IndexOf("icon", StringComparison.OrdinalIgnoreCase) >= 0)
                    return img;
                if (fallback == null) fallback = img;
            }
            return fallback ?? t.GetComponent<Image>();
        }
    }
}
