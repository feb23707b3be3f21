#!/usr/bin/env python3
"""Stand-in for Google's Calendar server: answers GET /calendars/<id>/events on 127.0.0.1:<port>
from the JSON file of events {"items": [...]} named by <events file>, read on each request.
Usage: calendar_server.py <port> <events file>"""
import json
import sys
from datetime import datetime
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlparse, parse_qs


def moment(text):
    # A bare date (an all-day event's "date") is taken as local midnight.
    value = datetime.fromisoformat(text)
    return value if value.tzinfo else value.astimezone()


def when(event, side="start"):
    point = event[side]
    return moment(point.get("dateTime") or point["date"])


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        query = {name: values[0] for name, values in parse_qs(url.query).items()}
        parts = url.path.strip("/").split("/")
        if len(parts) != 3 or parts[0] != "calendars" or parts[2] != "events":
            return self.answer(404, {"error": {"code": 404, "message": "Not Found"}})
        if not self.headers.get("Authorization", "").startswith("Bearer "):
            return self.answer(401, {"error": {"code": 401, "message": "Login Required"}})
        try:
            with open(sys.argv[2]) as file:
                items = json.load(file).get("items", [])
        except FileNotFoundError:
            items = []
        if "timeMin" in query:
            items = [e for e in items if when(e, "end") > moment(query["timeMin"])]
        if "timeMax" in query:
            items = [e for e in items if when(e) < moment(query["timeMax"])]
        if query.get("orderBy") == "startTime":
            items.sort(key=when)
        if "maxResults" in query:
            items = items[:int(query["maxResults"])]
        self.answer(200, {"items": items})

    def answer(self, code, body):
        data = json.dumps(body).encode()
        self.send_response(code)
        self.send_header("Content-Type", "application/json; charset=UTF-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
