// Stand-in for the Google.Apis.Calendar.v3 client library, which NuGet does not serve here.
// It holds only what TopBar calls; Google.Apis does the HTTP, credentials and JSON. The base
// address is Google's unless CALENDAR_API_URL points it elsewhere (stubs/calendar_server.py).
using System;
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService : BaseClientService
    {
        public static class Scope
        {
            public const string CalendarReadonly = "https://www.googleapis.com/auth/calendar.readonly";
        }

        public CalendarService(Initializer initializer) : base(initializer)
        {
            Events = new EventsResource(this);
        }

        public virtual EventsResource Events { get; }

        public override string Name => "calendar";
        public override string BaseUri =>
            Environment.GetEnvironmentVariable("CALENDAR_API_URL") ?? "https://www.googleapis.com/calendar/v3/";
        public override string BasePath => "calendar/v3/";
        public override IList<string> Features => new string[0];
    }

    public class EventsResource
    {
        private readonly IClientService service;

        public EventsResource(IClientService service)
        {
            this.service = service;
        }

        public virtual ListRequest List(string calendarId)
        {
            return new ListRequest(service, calendarId);
        }

        public class ListRequest : ClientServiceRequest<Data.Events>
        {
            public enum OrderByEnum
            {
                [StringValue("startTime")] StartTime,
            }

            public ListRequest(IClientService service, string calendarId) : base(service)
            {
                CalendarId = calendarId;
                InitParameters();
            }

            [RequestParameter("calendarId", RequestParameterType.Path)]
            public virtual string CalendarId { get; private set; }
            [RequestParameter("timeMin", RequestParameterType.Query)]
            public virtual DateTime? TimeMin { get; set; }
            [RequestParameter("timeMax", RequestParameterType.Query)]
            public virtual DateTime? TimeMax { get; set; }
            [RequestParameter("showDeleted", RequestParameterType.Query)]
            public virtual bool? ShowDeleted { get; set; }
            [RequestParameter("singleEvents", RequestParameterType.Query)]
            public virtual bool? SingleEvents { get; set; }
            [RequestParameter("maxResults", RequestParameterType.Query)]
            public virtual int? MaxResults { get; set; }
            [RequestParameter("orderBy", RequestParameterType.Query)]
            public virtual OrderByEnum? OrderBy { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "calendars/{calendarId}/events";

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Add("calendarId", new Parameter { Name = "calendarId", IsRequired = true, ParameterType = "path" });
                // Only these six query parameters are registered, whereas the library's list
                // request defines more, such as pageToken and q.
                foreach (string name in new[] { "timeMin", "timeMax", "showDeleted", "singleEvents", "maxResults", "orderBy" })
                    RequestParameters.Add(name, new Parameter { Name = name, IsRequired = false, ParameterType = "query" });
            }
        }
    }
}

namespace Google.Apis.Calendar.v3.Data
{
    /// <summary>
    /// Maps only items; the library's Events also carries nextPageToken and other fields, which are
    /// dropped when deserializing here.
    /// </summary>
    public class Events
    {
        [JsonProperty("items")]
        public virtual IList<Event> Items { get; set; }
    }

    public class Event
    {
        [JsonProperty("summary")]
        public virtual string Summary { get; set; }
        [JsonProperty("start")]
        public virtual EventDateTime Start { get; set; }
        [JsonProperty("end")]
        public virtual EventDateTime End { get; set; }
    }

    public class EventDateTime
    {
        /// <summary>
        /// Only dateTime is mapped; the library's EventDateTime also has Date for all-day events
        /// and TimeZone, so an all-day entry keeps no day here.
        /// </summary>
        [JsonProperty("dateTime")]
        public virtual DateTime? DateTime { get; set; }
    }
}
