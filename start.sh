#!/usr/bin/env bash
# Starts BraraTor on this machine (README, "Start"): builds, serves the MMP stand-in (stubs/MMPServer) in the
# background at the address 002's AppConfig.xml names, runs the Android host stand-in (stubs/AndroidHost) in
# this terminal, and stops the server when the host exits. The app's files: $BRARATOR_HOME (default ~/.brarator);
# the server's state: its folder mmpserver there.
set -euo pipefail
cd "$(dirname "$0")"
log="${TMPDIR:-/tmp}/brarator-start.log"
echo "building..."
for project in stubs/MMPServer/MMPServer.csproj stubs/AndroidHost/AndroidHost.csproj; do
  dotnet build "$project" -nologo -v q >"$log" 2>&1 || { cat "$log" >&2; exit 1; }
done
if (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null; then
  echo "127.0.0.1:5080 is taken: stop what serves it first" >&2
  exit 1
fi
dotnet stubs/MMPServer/bin/Debug/net10.0/MMPServer.dll --state "${BRARATOR_HOME:-$HOME/.brarator}/mmpserver" >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null; do
  kill -0 $server 2>/dev/null || { cat "$log" >&2; exit 1; }
  sleep 0.5
done
dotnet stubs/AndroidHost/bin/Debug/net10.0/AndroidHost.dll
