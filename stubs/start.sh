#!/usr/bin/env bash
# Builds and starts the feed host stand-in on 127.0.0.1, then the phone stand-in in the foreground,
# wired to it through its proxy setting; stops the feed host when the phone ends.
# FEED_PORT sets the feed host's port (5080 by default).
set -eu
cd "$(dirname "$0")/.."
port=${FEED_PORT:-5080}
log=$(mktemp)
dotnet build stubs/FeedServer -v q -nologo > "$log" || { cat "$log"; exit 1; }
dotnet build stubs/Phone -v q -nologo > "$log" || { cat "$log"; exit 1; }
dotnet run --project stubs/FeedServer --no-build -- --port "$port" > "$log" 2>&1 &
feed=$!
trap 'kill $feed 2>/dev/null; rm -f "$log"' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do
  kill -0 $feed 2>/dev/null || { cat "$log"; exit 1; }
  sleep 0.2
done
dotnet run --project stubs/Phone --no-build -- --proxy "http://127.0.0.1:$port"
