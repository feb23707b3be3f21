using System;
using System.IO;
using System.Linq;

namespace TopBar.Tests
{
    // The tests run inside stubs/desktop.sh, which starts i3 and the stand-in Calendar server.
    public static class Desktop
    {
        public static readonly string Stubs = Path.Combine(
            new DirectoryInfo(AppContext.BaseDirectory).Parent.Parent.Parent.Parent.FullName, "stubs");

        public static string Event(string summary, DateTime start, DateTime end)
        {
            return "{\"summary\":\"" + summary + "\",\"start\":{\"dateTime\":\"" + start.ToString("yyyy-MM-ddTHH:mm:sszzz") +
                "\"},\"end\":{\"dateTime\":\"" + end.ToString("yyyy-MM-ddTHH:mm:sszzz") + "\"}}";
        }

        // Writes the events file that the stand-in server reads on each request.
        public static void WriteEvents(params string[] events)
        {
            File.WriteAllText(Environment.GetEnvironmentVariable("CALENDAR_EVENTS"),
                "{\"items\":[" + string.Join(",", events) + "]}");
        }
    }
}
