#!/usr/bin/env bash
# Starts the server stand-in, then the player with HTTP_PROXY pointing at it; the arguments go to
# the player (e.g. --scene NAME). GAME_WEB_PORT and GAME_TCP_PORT pick the ports (8080, 9000);
# SERVER_ARGS adds arguments for the stand-in.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Games.sln -v q -nologo >/dev/null
web=${GAME_WEB_PORT:-8080}
tcp=${GAME_TCP_PORT:-9000}
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --web "$web" --tcp "$tcp" ${SERVER_ARGS:-} >server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do grep -q "^web " server.log 2>/dev/null && break; sleep 0.1; done
export HTTP_PROXY=http://127.0.0.1:$web http_proxy=http://127.0.0.1:$web
unset NO_PROXY no_proxy
dotnet player/bin/Debug/net10.0/Player.dll "$@"
