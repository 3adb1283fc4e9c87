/*
 * Checks that a destroyed plugin ignores F9, and that loading a new one restores it.
 */
using UnityEngine;
using Xunit;

namespace TeltaFen.Tests
{
    public class PluginTests
    {
        [Fact]
        public void UnloadedPluginNoLongerAnswers()
        {
            UIPanel.Close();
            Object.Destroy(Host.Plugin);
            Input.Press(KeyCode.F9);
            Host.Frame();
            Assert.False(UIPanel.IsOpen);

            // The new instance must pick up the shared static panel state, so F9 opens it again.
            Host.Load();
            Input.Press(KeyCode.F9);
            Host.Frame();
            Assert.True(UIPanel.IsOpen);
            UIPanel.Close();
        }
    }
}
