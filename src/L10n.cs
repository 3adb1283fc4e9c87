using System.Globalization;

namespace TeltaFen
{
    /// <summary>
    /// 界面语言判定与切换。本 mod 与所有接入 mod 共用这一套规则,面板开着时切换游戏语言也会跟着变:
    /// Localization.NotifyLanguageChange 的 Postfix 刷新缓存并重建窗口。
    /// UI language detection and switching, shared with every client mod: Patches
    /// hooks Localization.NotifyLanguageChange so switching the game language live also
    /// switches the panel.
    /// </summary>
    public static class L10n
    {
        // 哨兵值, 永远不等于真实 LCID。
        // Sentinel value, never a real LCID.
        private static int cachedLcid = int.MinValue;

        /// <summary>
        /// 刷新语言缓存。返回 true 表示语言发生了变化,调用方需重建界面。
        /// Refresh the cached language. Returns true when the language changed,
        /// i.e. the caller must rebuild its UI.
        /// </summary>
        public static bool Refresh()
        {
            int now = ReadLcid();
            // Returns false on an unchanged language, so callers skip a rebuild.
            if (cachedLcid == now) return false;
            cachedLcid = now;
            return true;
        }

        /// <summary>
        /// 按当前界面语言挑字符串: DSP 语言码是 zhCN(2052) 才用中文,其余一律英文
        /// (游戏本身只有 zhCN 和 enUS)。
        /// Pick a string for the active UI language: DSP's languageLCID decides (zhCN = 2052
        /// means Simplified Chinese, anything else means English; the game itself only ships
        /// zhCN and enUS).
        /// </summary>
        public static string Pick(string zh, string en)
        {
            // Lazily reads the language if Pick runs before any Refresh.
            if (cachedLcid == int.MinValue)
                Refresh();

            // A missing string in one language is filled by the other, so a one-language label
            // still shows in both.
            if (string.IsNullOrEmpty(zh)) return en ?? "";
            if (string.IsNullOrEmpty(en)) return zh;
            // Only 2052 picks Chinese; every other code shows English.
            return cachedLcid == 2052 ? zh : en;
        }

        private static int ReadLcid()
        {
            try
            {
                // Prefers the live localization state once loaded, else the saved game option.
                if (Localization.Loaded)
                    return Localization.CurrentLanguageLCID;
                return DSPGame.globalOption.languageLCID;
            }
            catch { }
            // CurrentUICulture 主语言码 0x04 即中文; 读不到游戏语言时退回系统语言。
            if ((CultureInfo.CurrentUICulture.LCID & 0x3ff) != 0x04)
                return 1033;
            return 2052;
        }
    }
}
