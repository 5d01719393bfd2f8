#!/usr/bin/env bash
# Starts the learning platform's replacement (stubs/LmsServer) and the learning app on the stand-in phone pointed at it.
set -euo pipefail
cd "$(dirname "$0")"
port=${LMS_PORT:-5080}
log="${TMPDIR:-/tmp}/lmsserver-$port.log"
rm -f "$log"
dotnet build stubs/LmsServer -v q -nologo > /dev/null
dotnet build stubs/Device -v q -nologo > /dev/null
dotnet run --no-build --project stubs/LmsServer -- --urls "http://127.0.0.1:$port" > "$log" &
server=$!
trap 'kill $server' EXIT
until grep -q listening "$log" 2>/dev/null; do sleep 0.2; done
DORDANOR_SERVER="http://127.0.0.1:$port" dotnet run --no-build --project stubs/Device -- MainActivity
