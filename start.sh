#!/bin/bash
# Starts ScanLink as on the handheld: builds if needed, starts the web service stand-in on
# 127.0.0.1, prepares the device's folders, inbox and registry keys, then runs the program.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
APP=src/ScanLink/bin/Debug/net48/ScanLink.exe
SERVER=stubs/TslServer/bin/Debug/net48/TslServer.exe
[ -f "$APP" ] && [ -f "$SERVER" ] || dotnet build ScanLink.slnx
mkdir -p "/program files/ZalreLia/inbox" "/My Documents"
cp samples/inbox.txt "/program files/ZalreLia/inbox/"
mkdir -p /etc/mono/registry/LocalMachine/nls/overrides
mono "$SERVER" "$PORT" &
SERVER_PID=$!
trap 'kill $SERVER_PID 2>/dev/null' EXIT
MONO_IOMAP=all mono "$APP"
