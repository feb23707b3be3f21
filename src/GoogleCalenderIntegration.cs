/*
 * Fetches upcoming timed events from the primary Google Calendar and turns one of them into a
 * short lemonbar status string. The constructor authorizes and builds the service once.
 * GetTodaysWork is meant to be polled: it queries the API on its first call, then returns the
 * cached text for the next 31 calls before querying again. Each query advances to the next event,
 * so repeated queries rotate through what is coming up.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using Google.Apis.Calendar.v3;
using Google.Apis.Services;
using Google.Apis.Calendar.v3.Data;

using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

namespace TopBar{
    public class GoogleCalenderIntegration
    {
        private UserCredential credential;
        private CalendarService service;
        private static string[] Scopes = { CalendarService.Scope.CalendarReadonly };
        private static string ApplicationName = "Lemonbar";
        private static string credFileName = "client_credentials.json";

        /// <summary>
        /// Starts at 0 but is incremented before use, so with three events the first query shows
        /// the second one.
        /// </summary>
        private int workIndex = 0;
        /// <summary>
        /// Counts cached calls since the last query; -1 forces a query on the very first call.
        /// </summary>
        private int workWait = -1;

        /// <summary>
        /// Last built text, returned unchanged between queries.
        /// </summary>
        private string output = "";

        /// <summary>
        /// Reads client_secret.json from the working directory and blocks on the authorization
        /// result, so construction waits until authorization finishes and any failure surfaces
        /// here.
        /// </summary>
        public GoogleCalenderIntegration(){
            using (var stream =
                new FileStream("client_secret.json", FileMode.Open, FileAccess.Read))
            {
                // The true flag makes FileDataStore treat this as a full path instead of one under
                // the user's app data folder.
                string credPath = Directory.GetCurrentDirectory() + "/" + credFileName;
                // Authorization runs on every start; it reuses the cached token when there is one.
                credential = GoogleWebAuthorizationBroker.AuthorizeAsync(
                        GoogleClientSecrets.Load(stream).Secrets,
                        Scopes,
                        "user",
                        CancellationToken.None,
                        new FileDataStore(credPath, true)).Result;
            }

            // Create Google Calendar API service.
            service = new CalendarService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName,
            });
        }

        public string GetTodaysWork(){
            if (workWait > 30 || workWait == -1)
            {
                workWait = 0;
                workIndex++;

                output = "";
                EventsResource.ListRequest request = service.Events.List("primary");
                request.TimeMin = DateTime.Now;
                // Today at midnight plus two days, so only the rest of today and all of tomorrow
                // are returned.
                request.TimeMax = DateTime.Today.AddDays(2);

                request.ShowDeleted = false;
                // Expanding recurring events into single instances is what allows ordering by
                // start time.
                request.SingleEvents = true;
                request.MaxResults = 10;
                request.OrderBy = EventsResource.ListRequest.OrderByEnum.StartTime;

                // List events.
                IList<Event> events = request.Execute().Items;

                // Remove events that don't have a time associated to them, we only care about timed events
                List<Event> timedEvents = events.Where(x => x.Start.DateTime.HasValue).ToList();
                if (timedEvents != null && timedEvents.Count > 0)
                {
                    // The list can shrink between queries, so the index is wrapped before use.
                    if (workIndex > timedEvents.Count - 1)
                    {
                        workIndex = 0;
                    }

                    // Only the day of month is compared; since the window ends after tomorrow, a
                    // match means tomorrow. Minutes are not padded, so 9:05 prints as 9:5.
                    if (timedEvents[workIndex].Start.DateTime.Value.Day == DateTime.Now.AddDays(1).Day)
                    {
                        output = "Tommorow: " + timedEvents[workIndex].Summary;
                        output += " (" + timedEvents[workIndex].Start.DateTime.Value.Hour + ":" + 
                                  timedEvents[workIndex].Start.DateTime.Value.Minute + " - " +
                                  timedEvents[workIndex].End.DateTime.Value.Hour + ":" +
                                  timedEvents[workIndex].End.DateTime.Value.Minute + ")";
                    }

                    else
                    {
                        output = "Today: " + timedEvents[workIndex].Summary;

                        // A running event shows time left in the warning color; for example, 90
                        // minutes left gives "1H, 30M".
                        if (timedEvents[workIndex].Start.DateTime < DateTime.Now && DateTime.Now < timedEvents[workIndex].End.DateTime)
                        {
                            TimeSpan difference = (timedEvents[workIndex].End.DateTime - DateTime.Now).Value;
                            output += Colors.GetColor(Colors.warncolor, Colors.backcolor) + " | Time Left: " + difference.Hours + "H, " + difference.Minutes + "M"; 
                        }
                        else
                        {
                            // Hours and Minutes are components of the span, so 2 h 5 min reads "2
                            // Hours and 5 Minutes".
                            TimeSpan difference = (timedEvents[workIndex].Start.DateTime - DateTime.Now).Value;
                            output += " | Begins in " + difference.Hours + (difference.Hours <= 1 ? " Hour and " : " Hours and ") + difference.Minutes + (difference.Minutes <= 1 ? " Minute" : " Minutes"); 
                        }
                    }
                    
                }
                else
                {
                    output = "None!";
                }

                // From 23:00 through 01:59 a red reminder is appended, but only when a query runs.
                if (DateTime.Now.Hour >= 23 || DateTime.Now.Hour < 2)
                    output += "; " + Colors.GetColor("FF0000", Colors.backcolor) + "[WARNING: GO TO BED RIGHT NOW OR YOU WILL BE SLEEPY TOMMOROW]";

                return output;
            }
            else
            {
                // Cached path: no network request, only the counter moves.
                workWait++;
                return output;
            }
        }
    }
}
