#!/usr/bin/env bash
# Stand-in desktop for TopBar: Debian's i3 under Xvfb, with the two monitors DVI-D-0 and DVI-D-1
# and a few workspaces on each, and the stand-in Calendar server (calendar_server.py) reading the
# events file $CALENDAR_EVENTS (a fresh empty one unless set). Runs the command it is given there,
# with DISPLAY and CALENDAR_API_URL set, and stops what it started when that command ends.
# Usage: stubs/desktop.sh <command> [args...]
set -eu
stubs=$(cd "$(dirname "$0")" && pwd)

missing=""
for need in i3:i3-wm Xvfb:xvfb xrandr:x11-xserver-utils; do
    command -v "${need%%:*}" >/dev/null || missing="$missing ${need#*:}"
done
if [ -n "$missing" ]; then
    apt-get update && apt-get install -y $missing
fi

run=$(mktemp -d)
pids=""
trap 'kill $pids 2>/dev/null; rm -rf "$run"' EXIT

Xvfb -displayfd 3 -screen 0 2048x768x24 3>"$run/display" 2>"$run/xvfb.log" &
pids="$!"
until [ -s "$run/display" ]; do sleep 0.1; done
export DISPLAY=":$(cat "$run/display")"

touch "$run/i3.config"
i3 -c "$run/i3.config" >"$run/i3.log" 2>&1 &
pids="$pids $!"
until i3-msg -t GET_VERSION >/dev/null 2>&1; do sleep 0.1; done
# Named only after i3 has started, or i3 sees just the output "screen".
xrandr --setmonitor DVI-D-0 1024/270x768/203+0+0 screen >/dev/null
xrandr --setmonitor DVI-D-1 1024/270x768/203+1024+0 none >/dev/null
until i3-msg -t GET_OUTPUTS | grep -q '"DVI-D-0","active":true.*"DVI-D-1","active":true'; do sleep 0.1; done
# An empty workspace vanishes when left; "open" keeps it with a placeholder window. One name holds
# a colon, as i3's "number:name" style does.
i3-msg -q 'workspace "3:mail"; open; workspace 1; open; focus output DVI-D-1; workspace 4; open; workspace 2; open'

port=${CALENDAR_PORT:-8765}
export CALENDAR_EVENTS=${CALENDAR_EVENTS:-$run/events.json}
python3 "$stubs/calendar_server.py" "$port" "$CALENDAR_EVENTS" 2>"$run/calendar.log" &
pids="$pids $!"
export CALENDAR_API_URL="http://127.0.0.1:$port/"
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.1; done

"$@"
