#!/usr/bin/env bash
# Starts the game server stand-in and the game (the example host) pointed at it; commands go to standard input.
set -e
cd "$(dirname "$0")"
dotnet build Game.slnx -nologo -v q > /dev/null
PORT="${1:-8931}"
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$PORT" > GameServer.log &
SERVER=$!
trap "kill $SERVER" EXIT
sleep 1
UNITY_WWW_SERVER="http://127.0.0.1:$PORT" dotnet example/bin/Debug/net10.0/Example.dll
