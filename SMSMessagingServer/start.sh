#!/usr/bin/env bash
# Serves the pages in this folder (build them first: dotnet build) on http://127.0.0.1:PORT/ with nginx in front of
# fastcgi-mono-server4, until stopped (Ctrl+C or SIGTERM). The stand-in's AXMMCFG_DATA is handed on to the pages.
# Usage: AXMMCFG_DATA=/path/to/data bash start.sh [PORT]   (PORT defaults to 8080)
set -euo pipefail
HERE=$(cd "$(dirname "$0")" && pwd)
PORT=${1:-8080}
: "${AXMMCFG_DATA:?set AXMMCFG_DATA to the data folder of the AXMMCFGLib stand-in}"
export AXMMCFG_DATA
RUN=$(mktemp -d)
chmod 755 "$RUN"
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$RUN"' EXIT
trap 'exit 0' TERM INT

sed -e "s|@PORT@|$PORT|g" -e "s|@ROOT@|$HERE|g" -e "s|@RUN@|$RUN|g" "$HERE/nginx.conf" > "$RUN/nginx.conf"
# umask 0: nginx's workers (nobody, when started as root) must be able to open the socket.
(umask 0; exec fastcgi-mono-server4 --applications=/:"$HERE" --socket=unix:"$RUN/mono.sock" \
	--logfile="$RUN/mono.log" --loglevels=Standard) < /dev/null &
nginx -c "$RUN/nginx.conf" -g 'daemon off;' &
echo "Serving $HERE on http://127.0.0.1:$PORT/ (data: $AXMMCFG_DATA)"
wait -n
