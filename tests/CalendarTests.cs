using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace TopBar.Tests
{
    [Collection("desktop")]
    public class CalendarTests
    {
        [Fact]
        public void GetTodaysWorkCyclesThroughTimedEventsAndRefreshesEvery32Calls()
        {
            DateTime now = DateTime.Now;
            DateTime tomorrow = DateTime.Today.AddDays(1);
            // Halfway to midnight is still today at any hour.
            DateTime later = now.AddTicks((tomorrow - now).Ticks / 2);
            Desktop.WriteEvents(
                Desktop.Event("Standup", now.AddMinutes(-5), now.AddHours(1).AddSeconds(30)),
                Desktop.Event("Review", later, later.AddMinutes(1)),
                "{\"summary\":\"Holiday\",\"start\":{\"date\":\"" + DateTime.Today.ToString("yyyy-MM-dd") +
                    "\"},\"end\":{\"date\":\"" + tomorrow.ToString("yyyy-MM-dd") + "\"}}",
                Desktop.Event("Dentist", tomorrow.AddHours(9), tomorrow.AddHours(10).AddMinutes(5)));
            Directory.SetCurrentDirectory(Desktop.Stubs);
            // The integration reads its files from the current directory, so the directory is set
            // to Desktop.Stubs first.
            GoogleCalenderIntegration calendar = new GoogleCalenderIntegration();

            List<string> shown = new List<string>();
            // Three blocks give three refreshes for the three timed events, and the 31 extra calls
            // in each block check that the text holds until the 32nd call after a refresh.
            for (int refresh = 0; refresh < 3; refresh++)
            {
                string text = calendar.GetTodaysWork();
                shown.Add(text);
                for (int call = 0; call < 31; call++)
                    Assert.Equal(text, calendar.GetTodaysWork());
            }
            // Standup ends an hour and 30 seconds from now; the extra seconds keep the time left
            // at one hour even if the test runs a little slowly.
            Assert.Contains(shown, text => text.StartsWith("Today: Standup") && text.Contains(" | Time Left: 1H, 0M"));
            Assert.Contains(shown, text => text.StartsWith("Today: Review | Begins in "));
            // Dentist runs from 9:00 to 10:05 tomorrow, and the expected text shows the minutes
            // unpadded, as 9:0 - 10:5.
            Assert.Contains(shown, text => text.StartsWith("Tommorow: Dentist (9:0 - 10:5)"));
            Assert.DoesNotContain(shown, text => text.Contains("Holiday"));

            Desktop.WriteEvents();
            // This is the 97th call, the first of a fourth block of 32, so it refreshes and sees
            // the empty list.
            Assert.StartsWith("None!", calendar.GetTodaysWork());
        }

        [Fact]
        public void AFileInPlaceOfTheTokenCacheStopsTheStartInsteadOfAskingWithNoCredential()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.Copy(Path.Combine(Desktop.Stubs, "client_secret.json"), Path.Combine(folder, "client_secret.json"));
            File.WriteAllText(Path.Combine(folder, "client_credentials.json"), "");
            Directory.SetCurrentDirectory(folder);
            Assert.Throws<IOException>(() => new GoogleCalenderIntegration());
        }
    }
}
