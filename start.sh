#!/usr/bin/env bash
# Starts CloudShow Manager on the stand-in phone (stubs/AndroidHost) against the server stand-in
# (stubs/CloudShowServer). Type the phone's commands on standard input, or pipe a file in.
set -euo pipefail
cd "$(dirname "$0")"
bash stubs/setup.sh
dotnet build CloudShowManager.sln -nologo -v q -clp:ErrorsOnly >&2
if [ "$(curl -s -o /dev/null -w '%{http_code}' https://api.slidecast.example/ || true)" = "000" ]; then
  dotnet stubs/CloudShowServer/bin/Debug/net10.0/CloudShowServer.dll > "${TMPDIR:-/tmp}/cloudshow-server.log" 2>&1 &
  server=$!
  trap 'kill $server 2>/dev/null' EXIT
  for _ in $(seq 50); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' https://api.slidecast.example/ || true)" != "000" ] && break
    sleep 0.2
  done
fi
dotnet stubs/AndroidHost/bin/Debug/net10.0/AndroidHost.dll
