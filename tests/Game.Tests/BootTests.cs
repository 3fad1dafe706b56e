using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // A1/A2: the start boots through the loading panel (scene Load) into the menu (scene UI).
    public class BootTests
    {
        [Fact]
        public void BootCountsTheLoadingPanelUpAndOpensTheMainMenu()
        {
            // The loading text is printed only while the panel is shown, so look at the panels every frame.
            var commands = new StringBuilder();
            for (int i = 0; i < 60; i++) commands.Append("frames 1\nshow UIRoot\n");
            commands.Append("seconds 5\nshow\nquit\n");

            string output = GameRun.Play(commands.ToString());

            int[] progress = Regex.Matches(output, "progressNum \\[Text\\] \"(\\d+)%\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            Assert.NotEmpty(progress);
            Assert.True(progress.First() <= 10, "the count starts near 0%: " + string.Join(",", progress));
            Assert.True(progress.Max() >= 98, "the count reaches 98%: " + string.Join(",", progress));

            string finalTree = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("PanelMain [", finalTree);
            Assert.Contains("startBtn [Button", finalTree);
            Assert.Matches("Uid \\[Text\\] \"\\w+\"", finalTree);
            Assert.DoesNotContain("PanelLoading", finalTree);

            Assert.DoesNotContain("exception:", output);
        }
    }
}
