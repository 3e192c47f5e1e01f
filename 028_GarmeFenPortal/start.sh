#!/bin/bash
# Builds the portal, lays it out as a web application (Web.config, Global.asax, bin/*.dll of every part and
# its dependencies) and serves it through nginx and fastcgi-mono-server4 (Mono's ASP.NET) on this machine.
#
#   028_GarmeFenPortal/start.sh [--no-build] [--layout-only | --serve-only]
#   PORT=8080 FCGI_PORT=9080 SITE=/tmp/garmefen-portal 028_GarmeFenPortal/start.sh
#
# Without SQL Server the portal starts into its own no-database state (readiness and database-setup pages).
# Ctrl-C (or ending the script) stops nginx and the fastcgi server.
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
PORT="${PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-9080}"
SITE="${SITE:-/tmp/garmefen-portal}"
RUN="${RUN:-$SITE.run}"
CONFIGURATION="${CONFIGURATION:-Debug}"
BUILD=1
SERVE=1
LAYOUT=1
for arg in "$@"; do
    case "$arg" in
        --no-build) BUILD=0 ;;
        --layout-only) SERVE=0 ;;
        --serve-only) BUILD=0; LAYOUT=0 ;;
        *) echo "unknown argument: $arg" >&2; exit 2 ;;
    esac
done

# The web host (BUILD.md): nginx in front of Mono's fastcgi server.
if [ "$SERVE" = 1 ] && { ! command -v nginx >/dev/null || ! command -v fastcgi-mono-server4 >/dev/null; }; then
    echo "Installing nginx-light and mono-fastcgi-server4..."
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q nginx-light mono-fastcgi-server4
fi

if [ "$BUILD" = 1 ]; then
    echo "Building..."
    dotnet build "$ROOT/GarmeFen.sln" -nologo -v:q -clp:NoSummary -m -c "$CONFIGURATION"
fi

if [ "$LAYOUT" = 1 ]; then
# Layout: the portal's own output first (its dependency versions win), then every other part (plug-ins such as
# 068 are not referenced by the portal) and its dependencies; a file already laid out is kept.
echo "Laying out $SITE..."
rm -rf "$SITE"
mkdir -p "$SITE/bin"
# The web files (Web.config, Global.asax, Views/...) as they are laid out under web/.
cp -r "$ROOT/028_GarmeFenPortal/web/." "$SITE/"
PORTAL_BIN="$ROOT/028_GarmeFenPortal/bin/$CONFIGURATION/net48"
[ -d "$PORTAL_BIN" ] || { echo "no build output in $PORTAL_BIN" >&2; exit 1; }
cp -r "$PORTAL_BIN/." "$SITE/bin/"
for out in "$ROOT"/[0-9][0-9][0-9]_*/bin/"$CONFIGURATION"/net48; do
    cp -rn "$out/." "$SITE/bin/"
done
# Mono's page parser loads every dll in bin while it looks up a registered namespace; the SqlClient SNI files are
# Windows-native libraries, not assemblies (BadImageFormatException failed Main.aspx's compile): not laid out.
rm -f "$SITE/bin"/Microsoft.Data.SqlClient.SNI.*
# Mono has no System.DirectoryServices.AccountManagement (the parts compile against the framework's): its stand-in.
cp "$ROOT/stubs/System.DirectoryServices.AccountManagement/bin/$CONFIGURATION/net48/System.DirectoryServices.AccountManagement.dll" "$SITE/bin/"
echo "$(ls "$SITE/bin"/*.dll | wc -l) assemblies in $SITE/bin"
fi
[ "$SERVE" = 1 ] || exit 0

mkdir -p "$RUN/nginx"
USER_LINE=""
[ "$(id -u)" = 0 ] && USER_LINE="user root;"
cat > "$RUN/nginx.conf" <<EOF
$USER_LINE
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
daemon off;
events { worker_connections 256; }
http {
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN/nginx/body;
    fastcgi_temp_path $RUN/nginx/fastcgi;
    proxy_temp_path $RUN/nginx/proxy;
    uwsgi_temp_path $RUN/nginx/uwsgi;
    scgi_temp_path $RUN/nginx/scgi;
    client_max_body_size 100m;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            fastcgi_read_timeout 600s;
        }
    }
}
EOF

PIDS=()
stop() {
    for pid in "${PIDS[@]}"; do kill "$pid" 2>/dev/null || true; done
}
trap stop EXIT INT TERM

echo "Starting fastcgi-mono-server4 on 127.0.0.1:$FCGI_PORT (log: $RUN/fastcgi.log)..."
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:"$FCGI_PORT" \
    /logfile="$RUN/fastcgi.log" /loglevels=Standard >"$RUN/fastcgi.out" 2>&1 &
PIDS+=($!)
echo "Starting nginx on http://127.0.0.1:$PORT/ ..."
nginx -c "$RUN/nginx.conf" -p "$RUN" &
PIDS+=($!)
echo "Serving http://127.0.0.1:$PORT/ (Ctrl-C stops)"
wait -n "${PIDS[@]}"
