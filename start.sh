#!/usr/bin/env bash
# Starts the game online: builds the host and the web server stand-in (stubs/GameServer), starts the server in
# the background on 127.0.0.1, points the game's host names at it (GAME_HOSTS), runs the host with the given
# arguments (e.g. ./start.sh --scene 2 --frames 90) and stops the server when the host ends.
set -e
cd "$(dirname "$0")"
PORT="${GAME_SERVER_PORT:-8731}"
for project in host/Host.csproj stubs/GameServer/GameServer.csproj; do
  out="$(dotnet build "$project" -v q -nologo 2>&1)" || { echo "$out"; exit 1; }
done
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$PORT" >/dev/null &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/"$PORT") 2>/dev/null && break; sleep 0.1; done
export GAME_HOSTS="time.example=127.0.0.1:$PORT;games.publisher.example=127.0.0.1:$PORT"
export GAME_ONLINE="${GAME_ONLINE:-1}"
dotnet host/bin/Debug/net10.0/Host.dll "$@"
