/*
 * Harmony hooks that forward game events to the panel: each UIGame update frame drives the panel
 * window, game end notifies it, and a game language change re-reads the language, then relabels
 * the cat button and the window.
 */
using System;
using HarmonyLib;

namespace TeltaFen
{
    internal static class Patches
    {
        [HarmonyPrefix, HarmonyPatch(typeof(UIGame), "_OnUpdate")]
        public static void UIGame_OnUpdate_Prefix()
        {
            UI.PanelWindow.OnGameUiUpdate();
        }

        [HarmonyPostfix, HarmonyPatch(typeof(GameMain), "End")]
        public static void GameMain_End_Postfix()
        {
            UI.PanelWindow.OnGameEnd();
        }

        [HarmonyPostfix, HarmonyPatch(typeof(Localization), "NotifyLanguageChange")]
        public static void Localization_NotifyLanguageChange_Postfix()
        {
            // Refresh returns false when the language code is unchanged, so a repeated
            // notification skips the rebuild.
            if (!L10n.Refresh())
                return;
            // A failure is logged instead of propagating into the game's own language switch.
            try
            {
                UI.LauncherButton.ApplyLanguage();
                UI.PanelWindow.OnLanguageChanged();
            }
            catch (Exception e)
            {
                Plugin.Log.LogError("Language refresh failed: " + e);
            }
        }
    }
}
