#!/usr/bin/env bash
# Builds the site and serves it with mono-fastcgi-server4 behind nginx on 127.0.0.1.
# Usage: scripts/start-site.sh [port]    (default 8080); prints the address.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
PORT="${1:-8080}"
RUN="$ROOT/site/.run"
dotnet build "$ROOT/src/Welririx.CDR.Planning.csproj" -nologo -v q >/dev/null
mkdir -p "$RUN"
[ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true
[ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
sleep 1
cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
  access_log $RUN/nginx-access.log;
  client_body_temp_path $RUN; fastcgi_temp_path $RUN; proxy_temp_path $RUN; uwsgi_temp_path $RUN; scgi_temp_path $RUN;
  server {
    listen 127.0.0.1:$PORT;
    root $ROOT/site;
    location ~ \.(css)$ { }
    location / {
      index Default.aspx;
      fastcgi_index Default.aspx;
      fastcgi_pass unix:$RUN/fastcgi.sock;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
rm -f "$RUN/fastcgi.sock"
nohup fastcgi-mono-server4 --applications=/:"$ROOT/site" --socket=unix --filename="$RUN/fastcgi.sock" \
  --logfile="$RUN/fastcgi.log" --printlog >"$RUN/fastcgi.out" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
for i in $(seq 1 50); do [ -S "$RUN/fastcgi.sock" ] && break; sleep 0.2; done
chmod 666 "$RUN/fastcgi.sock" 2>/dev/null || true
nginx -c "$RUN/nginx.conf"
echo "http://127.0.0.1:$PORT/"
