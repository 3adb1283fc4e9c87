using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TeltaFen.UI
{
    /// <summary>
    /// 界面小工具: 去掉克隆上的 Localizer, 以及窗口用的文字、按钮、复选框。
    /// UI helpers: strip the Localizers off a clone, and build the texts, buttons and toggles of
    /// the window.
    /// </summary>
    internal static class Widgets
    {
        private static Font font;

        /// <summary>
        /// 移除物体及其子物体上的所有 Localizer。
        /// Remove every Localizer on the object and its children.
        /// </summary>
        public static void StripLocalizers(GameObject go)
        {
            foreach (var localizer in go.GetComponentsInChildren<Localizer>(true))
                Object.Destroy(localizer);
        }

        /// <summary>
        /// 新建 UI 物体, 位置从父物体左上角向右下量。
        /// A new UI object, placed from its parent's top-left corner, right and down.
        /// </summary>
        public static GameObject Create(string name, Transform parent, Vector2 topLeft, Vector2 size)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var rect = (RectTransform)go.transform;
            rect.SetParent(parent, false);
            rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0f, 1f);
            rect.anchoredPosition = new Vector2(topLeft.x, -topLeft.y);
            rect.sizeDelta = size;
            return go;
        }

        /// <summary>一行文字, 用 Unity 内置的 Arial 字体。 / A line of text in Unity's built-in Arial font.</summary>
        public static Text Label(Transform parent, string text, Vector2 topLeft, Vector2 size)
        {
            var label = Create("text", parent, topLeft, size).AddComponent<Text>();
            label.font = font ?? (font = Resources.GetBuiltinResource<Font>("Arial.ttf"));
            label.alignment = TextAnchor.MiddleLeft;
            label.text = text;
            return label;
        }

        /// <summary>带文字的按钮, 点击时调用 onClick。 / A labelled button that calls onClick.</summary>
        public static Button Button(Transform parent, string text, Vector2 topLeft, Vector2 size, UnityAction onClick)
        {
            var go = Create("button", parent, topLeft, size);
            var button = go.AddComponent<Button>();
            button.targetGraphic = go.AddComponent<Image>();
            button.targetGraphic.color = new Color(0.24f, 0.36f, 0.5f, 1f);
            button.onClick.AddListener(onClick);
            Label(go.transform, text, Vector2.zero, size).alignment = TextAnchor.MiddleCenter;
            return button;
        }

        /// <summary>带文字的复选框, 改变时调用 onChange。 / A labelled toggle that calls onChange on a change.</summary>
        public static Toggle Toggle(Transform parent, string text, bool isOn, Vector2 topLeft, Vector2 size, UnityAction<bool> onChange)
        {
            var go = Create("toggle", parent, topLeft, size);
            var toggle = go.AddComponent<Toggle>();
            float side = size.y;
            toggle.targetGraphic = Create("box", go.transform, Vector2.zero, new Vector2(side, side)).AddComponent<Image>();
            // The check mark fills the middle half of the box.
            toggle.graphic = Create("check", toggle.targetGraphic.transform, new Vector2(side / 4f, side / 4f), new Vector2(side / 2f, side / 2f)).AddComponent<Image>();
            toggle.graphic.color = new Color(0.4f, 0.8f, 1f, 1f);
            // Set before listening, so building the toggle does not write the entry.
            toggle.isOn = isOn;
            toggle.onValueChanged.AddListener(onChange);
            Label(go.transform, text, new Vector2(side + 8f, 0f), new Vector2(size.x - side - 8f, side));
            return toggle;
        }
    }
}
