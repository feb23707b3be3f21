using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace TopBar.Tests
{
    [Collection("desktop")]
    public class BarTests
    {
        /// <summary>
        /// Redirects only standard output, so the caller can read the bar's line or the JSON from
        /// i3-msg; an empty working directory leaves the process in the test's current directory.
        /// </summary>
        private static Process Start(string fileName, string arguments, string workingDirectory)
        {
            return Process.Start(new ProcessStartInfo(fileName, arguments)
            {
                WorkingDirectory = workingDirectory,
                RedirectStandardOutput = true,
            });
        }

        [Fact]
        public void BarShowsEachScreensWorkspacesTheCalendarAndTheClock()
        {
            Desktop.WriteEvents(Desktop.Event("Bar check", DateTime.Now.AddMinutes(-1), DateTime.Now.AddHours(1)));
            string line;
            // Running from Desktop.Stubs lets the bar find the calendar files kept there; only its
            // first line is read, and then the process is killed rather than waited for.
            using (Process bar = Start("dotnet", Path.Combine(AppContext.BaseDirectory, "TopBar.dll"), Desktop.Stubs))
            {
                line = bar.StandardOutput.ReadLine();
                bar.Kill();
            }
            JArray workspaces;
            using (Process i3 = Start("i3-msg", "-t GET_WORKSPACES", ""))
                workspaces = JArray.Parse(i3.StandardOutput.ReadToEnd());

            string[] halves = line.Split("%{S+}");
            Assert.Equal(2, halves.Length);
            Assert.Equal(new[] { "DVI-D-0", "DVI-D-1" }, workspaces.Select(w => (string)w["output"]).Distinct().OrderBy(o => o));
            foreach (JToken workspace in workspaces)
            {
                // Colons inside a workspace name are escaped with a backslash because lemonbar's
                // %{A:command:} ends the command at a colon, so a workspace named 1:web must
                // appear as %{A:1\:web:}.
                string click = "%{A:" + ((string)workspace["name"]).Replace(":", "\\:") + ":}";
                // Only two outputs exist, as checked above, so any workspace not on DVI-D-0
                // belongs to the second half.
                int half = (string)workspace["output"] == "DVI-D-0" ? 0 : 1;
                string color = (bool)workspace["visible"] ? Colors.textcolor : Colors.offcolor;
                Assert.Contains(Colors.GetColor(color, Colors.backcolor) + click, halves[half]);
                Assert.DoesNotContain(click, halves[1 - half]);
            }
            Assert.Contains("%{c}Today: Bar check", halves[0]);
            Assert.DoesNotContain("%{A:net:}", halves[0]);
            Assert.Contains("%{A:net:} Net Settings %{A}", halves[1]);
            // Each half must end with the clock, month/day/two-digit year then hour:minute, with
            // no zero padding and two spaces around the time.
            Assert.All(halves, half => Assert.Matches(@" \d+/\d+/\d\d  \d+:\d+  ", half));
        }

        [Fact]
        public void StyleElementsWriteLemonbarMarkup()
        {
            Assert.Equal("%{l}", StyleElements.Align("top"));
            Assert.Equal("%{c}", StyleElements.Align("center"));
            Assert.Equal("%{r}", StyleElements.Align("right"));
            Assert.Equal("%{B#BBBBBB}%{F#AAAAAA}\uE0B0", StyleElements.GetArrowRight("AAAAAA", "BBBBBB"));
            Assert.Equal("%{B#AAAAAA}%{F#BBBBBB}\uE0B2", StyleElements.GetArrowLeft("AAAAAA", "BBBBBB"));
            Assert.Contains("%{A:net:} Net Settings %{A}" + StyleElements.GetArrowLeft(Colors.maincolor, Colors.backcolor),
                StyleElements.AddLeftAlignButton("net", "Net Settings"));
            Assert.Contains("%{A:vol:} Volume %{A}" + StyleElements.GetArrowRight(Colors.maincolor, Colors.backcolor),
                StyleElements.AddRightAlignButton("vol", "Volume"));
            Assert.Equal("%{1}", StyleElements.SetMonitor(1));

            DateTime before = DateTime.Now;
            string clock = StyleElements.LocalTime();
            DateTime after = DateTime.Now;
            // Rebuilds the clock text with the same unpadded fields, so 9:05 reads 9:5; matching
            // either the time before or after the call covers a minute turning over in between.
            Func<DateTime, string> shown = t => " " + t.Month + "/" + t.Day + "/" + t.Year % 100 + "  " + t.Hour + ":" + t.Minute + "  ";
            Assert.True(clock.Contains(shown(before)) || clock.Contains(shown(after)), clock);
        }
    }
}
