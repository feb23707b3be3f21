/*
 * Runs the bar: creates a workspace reader for each of two monitors and one calendar reader, then
 * once per second writes a single line to stdout for lemonbar to read. The line draws the first
 * screen's segments, then %{S+} switches to the next screen and draws that one's.
 */
using System;
using System.Threading;


namespace TopBar
{  
    class MainClass
    {
        public static void Main (string[] args)
        {
            // Names must match the output names i3 reports, or that monitor's workspace list stays
            // empty.
            i3Integration integration = new i3Integration("DVI-D-0");
            i3Integration integration2 = new i3Integration("DVI-D-1");
            GoogleCalenderIntegration calendar = new GoogleCalenderIntegration();

            //Loops forever
            while(true)
            {
                // GetOutput only reads the list filled here, so refreshing comes first.
                integration.RefreshWorkspaces();
                integration2.RefreshWorkspaces();

                string barLine =
                    "%{f}" +
                    StyleElements.Align("left") +
                    Colors.GetColor(Colors.textcolor, Colors.maincolor) +
                    " Workspaces: " +
                    StyleElements.GetArrowRight(Colors.maincolor, Colors.backcolor) +
                    integration.GetOutput() +
                    StyleElements.Align("center") +
                    calendar.GetTodaysWork() +
                    StyleElements.Align("right") +
                    StyleElements.LocalTime() +
                    "%{S+}" +
                    StyleElements.Align("left") +
                    Colors.GetColor(Colors.textcolor, Colors.maincolor) +
                    " Workspaces: " +
                    StyleElements.GetArrowRight(Colors.maincolor, Colors.backcolor) +
                    integration2.GetOutput() +
                    StyleElements.Align("right") +
                    StyleElements.AddLeftAlignButton("net", "Net Settings") +
                    StyleElements.LocalTime() +
                    "";

                Console.WriteLine(barLine);

                // With the calendar's 31 cached calls, it queries roughly every 32 seconds at this
                // rate.
                Thread.Sleep(1000);
            }
        }
    }
}
