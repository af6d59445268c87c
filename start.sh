#!/usr/bin/env bash
# Starts the stand-in app server on a free loopback port and the example host pointed at it.
# The host reads its actions from standard input. PERSISTENT_DATA_PATH is kept if set.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build App.slnx -v q -nologo >&2
export PERSISTENT_DATA_PATH="${PERSISTENT_DATA_PATH:-$PWD/persistent}"
out=$(mktemp)
dotnet stubs/AppServer/bin/Debug/net10.0/AppServer.dll --port 0 "$@" > "$out" &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$out"' EXIT
until grep -q '^listening ' "$out"; do sleep 0.1; done
export APP_SERVER_URL=$(sed -n 's/^listening //p' "$out" | head -1)
dotnet example/bin/Debug/net10.0/Example.dll
