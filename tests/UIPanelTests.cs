/*
 * Checks the rules of the static page registry and of L10n.Pick. The rules covered are: key
 * validation, repeated keys, text fallback between the two languages, the revision counter, null
 * arguments, and how the language is chosen before localization has loaded. Because pages persist
 * across tests, each key here is unique, and each test restores the language.
 */
using System;
using Xunit;

namespace TeltaFen.Tests
{
    public class UIPanelTests
    {
        [Fact]
        public void KeysAreRequiredAndRepeatsReturnTheFirstPage()
        {
            // An empty or null key throws before anything is added.
            Assert.Throws<ArgumentException>(() => UIPanel.RegisterPage(""));
            Assert.Throws<ArgumentException>(() => UIPanel.RegisterPage(null, "中", "en"));
            var first = UIPanel.RegisterPage("rules.repeat", "第一", "First");
            int count = UIPanel.Pages.Count;
            // A repeated key returns the first page unchanged: the count stays the same and the
            // first title is kept.
            Assert.Same(first, UIPanel.RegisterPage("rules.repeat", "第二", "Second"));
            Assert.Equal(count, UIPanel.Pages.Count);
            Assert.Equal("First", first.Title);
        }

        [Fact]
        public void TitlesAndLabelsFallBackBetweenLanguages()
        {
            // When one text of a pair is empty or null, the other is used in both languages.
            var chineseOnly = UIPanel.RegisterPage("rules.zh", "设置", "").AddLabel(null, "Only English").AddLabel("只有中文", "");
            var noTitles = UIPanel.RegisterPage("rules.none", null, null);
            var englishOnly = UIPanel.RegisterPage("rules.en", "", "Options");
            foreach (var lcid in new[] { 2052, 1033 })
            {
                Host.Language(lcid);
                Assert.Equal("设置", chineseOnly.Title);
                // With no title in either language, the page key is shown instead.
                Assert.Equal("rules.none", noTitles.Title);
                Assert.Equal("Options", englishOnly.Title);
                Assert.Equal("Only English", chineseOnly.Items[0].Text);
                Assert.Equal("只有中文", chineseOnly.Items[1].Text);
            }
        }

        [Fact]
        public void EachAddRaisesRevisionAndNullsAreRejected()
        {
            int before = UIPanel.Revision;
            var page = UIPanel.RegisterPage("rules.revision")
                .AddLabel("label")
                .AddButton("button", () => { })
                .AddCheckbox(Host.Config.Bind("Rules", "Checkbox", false, ""), "checkbox");
            // Registering the page counts as one change, and each of the three adds counts as one
            // more, giving before + 4.
            Assert.Equal(before + 4, UIPanel.Revision);
            Assert.Throws<ArgumentNullException>(() => page.AddCheckbox(null, "checkbox"));
            Assert.Throws<ArgumentNullException>(() => page.AddButton("button", null));
            // Rejected calls throw before they touch Revision.
            Assert.Equal(before + 4, UIPanel.Revision);
        }

        [Fact]
        public void PickFollowsTheGameLanguage()
        {
            Host.Language(2052);
            Assert.Equal("中", L10n.Pick("中", "en"));
            Host.Language(1041);
            // With 1041, Pick returns its second argument. If that argument is empty, it falls
            // back to the first; if both are null, it returns "".
            Assert.Equal("en", L10n.Pick("中", "en"));
            Assert.Equal("中", L10n.Pick("中", ""));
            Assert.Equal("en", L10n.Pick(null, "en"));
            Assert.Equal("", L10n.Pick(null, null));

            // Before localization loads, the saved game option decides.
            Localization.Loaded = false;
            DSPGame.globalOption.languageLCID = 2052;
            Localization.NotifyLanguageChange();
            Assert.Equal("中", L10n.Pick("中", "en"));
            // Restores the shared localization state for the tests that follow.
            Localization.Loaded = true;
            Host.Language(1033);
        }
    }
}
