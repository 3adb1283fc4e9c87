/*
 * Checks the launcher button that the plugin places beside the game's screenshot button. The first
 * test checks four things: there is exactly one clone, it has the icon and tip texts, it follows
 * the screenshot button's position and scale, and it mirrors that button's active state. The
 * second test samples the alpha of the generated 64×64 icon texture.
 */
using System.Linq;
using TeltaFen.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TeltaFen.Tests
{
    public class LauncherTests
    {
        [Fact]
        public void CatButtonIsACloneBesideTheScreenshotButton()
        {
            Host.Frame();
            var shot = (RectTransform)Host.Game.gameMenu.buttonS.transform;
            // Counting includes inactive objects, so repeated frames must not add a second clone.
            Assert.Single(shot.parent.GetComponentsInChildren<UIButton>(true), b => b.gameObject.name == "jalnomex-ui-harness-launcher");
            var cat = Host.Cat;
            Assert.Same(CatIcon.Get(), cat.Find("icon").GetComponent<Image>().sprite);
            var tips = cat.GetComponent<UIButton>().tips;
            Assert.Equal("Jalnomex Panel (F9)", tips.tipTitle);
            Assert.Equal("Entry to some mod panels", tips.tipText);
            Assert.Equal(7, tips.corner);
            Assert.Empty(cat.GetComponentsInChildren<Localizer>(true));

            // Follows the screenshot button, with the offsets from the config file.
            shot.anchoredPosition = new Vector2(10f, 20f);
            shot.localScale = new Vector3(0.5f, 0.5f, 1f);
            Host.Frame();
            Assert.Equal(10f + Host.OffsetX, cat.anchoredPosition.x);
            // With position (10, 20) and scale 0.5, the expected point is x = 10 + 12 = 22 and y =
            // 20 + 40 × 0.5 × 0.75 + 6 = 41.
            Assert.Equal(20f + 40f * 0.5f * 0.75f + Host.OffsetY, cat.anchoredPosition.y);
            // Restores the scale, because all tests share this game.
            shot.localScale = new Vector3(1f, 1f, 1f);

            // The clone's active state is only copied during an update, hence the Frame after each
            // change.
            shot.gameObject.SetActive(false);
            Host.Frame();
            Assert.False(cat.gameObject.activeSelf);
            shot.gameObject.SetActive(true);
            Host.Frame();
            Assert.True(cat.gameObject.activeSelf);
        }

        [Fact]
        public void CatIconCutsOutCornersAndEyes()
        {
            var texture = Host.Cat.Find("icon").GetComponent<Image>().sprite.texture;
            var pixels = texture.GetPixels32();
            // Indices 0, 63, 4032 and 4095 are the four corners of the row-major 64×64 array.
            foreach (var corner in new[] { 0, 63, 63 * 64, 64 * 64 - 1 })
                Assert.Equal(0, pixels[corner].a);
            // Left eye centre (-0.32, -0.08) and forehead (0, 0.3) in the icon's [-1, 1] square.
            Assert.Equal(0, pixels[29 * 64 + 21].a);
            Assert.Equal(255, pixels[41 * 64 + 32].a);
        }
    }
}
