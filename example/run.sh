#!/usr/bin/env bash
# Starts the program: builds it, starts the game server stand-in, runs the start with the native
# stand-in loaded, then stops the server. Prefs are kept in ./prefs between runs.
set -e
cd "$(dirname "$0")/.."
dotnet build Program.sln -v q -nologo -clp:ErrorsOnly
gcc -shared -fPIC -o stubs/native/libframework.so stubs/native/framework.c
export GAME_SERVER_URL=${GAME_SERVER_URL:-http://127.0.0.1:8765}
mono stubs/GameServer/bin/Debug/net48/GameServer.exe & server=$!
trap 'kill $server' EXIT
until curl -s "$GAME_SERVER_URL/index.php?index=get_time" >/dev/null; do kill -0 $server; sleep 0.2; done
LD_PRELOAD=$PWD/stubs/native/libframework.so mono example/bin/Debug/net48/Example.exe
