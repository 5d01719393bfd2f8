#!/usr/bin/env bash
# Starts the document portal's replacement (stubs/PortalServer) and the document-capture app on the stand-in phone.
set -euo pipefail
cd "$(dirname "$0")"
port=${PORTAL_PORT:-5090}
log="${TMPDIR:-/tmp}/portalserver-$port.log"
rm -f "$log"
dotnet build stubs/PortalServer -v q -nologo > /dev/null
dotnet build stubs/Device -v q -nologo > /dev/null
dotnet run --no-build --project stubs/PortalServer -- --urls "http://127.0.0.1:$port" --folder "${TMPDIR:-/tmp}/portal-$port" > "$log" &
server=$!
trap 'kill $server' EXIT
until grep -q "portal on" "$log" 2>/dev/null; do sleep 0.2; done
dotnet run --no-build --project stubs/Device -- DocCaptureActivity
