#!/usr/bin/env bash
# Builds the game, starts the stand-in for its servers on a local port, runs the host against it and
# stops the server when the host exits.
#   host/start.sh [--prefs FOLDER] [--game-id N]     PORT=18080 by default; the save stays in ~/.renvetra
# The server's own log goes to ${TMPDIR:-/tmp}/renvetra-server.log, its state (players, boards, vouchers) to
# ${TMPDIR:-/tmp}/renvetra-server-$PORT.json, kept between starts; delete it to start the servers over.
set -e
cd "$(dirname "$0")/.."
PORT="${PORT:-18080}"
LOG="${TMPDIR:-/tmp}/renvetra-server.log"
STATE="${TMPDIR:-/tmp}/renvetra-server-$PORT.json"

build() { out=$(dotnet build "$1" -nologo -v q 2>&1) || { echo "$out"; exit 1; }; }
build host/Host.csproj
build stubs/OnyxServer/OnyxServer.csproj

mono stubs/OnyxServer/bin/Debug/OnyxServer.exe --port "$PORT" --state-file "$STATE" > "$LOG" 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for i in $(seq 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break
    sleep 0.2
done

mono host/bin/Debug/Host.exe --server "http://127.0.0.1:$PORT" "$@"
