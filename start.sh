#!/usr/bin/env bash
# Builds the solution and starts the GalnoVo back end on 127.0.0.1: PostgreSQL with the schema,
# the mail and push stand-ins, fastcgi-mono-server4 and nginx. ./stop.sh ends them.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
RUN=${GALNOVO_RUN:-/tmp/galnovo}
cd "$here"
"$here/stop.sh" >/dev/null 2>&1 || true
dotnet build GalnoVo.slnx -nologo -v q >"$RUN.build.log" 2>&1 || { cat "$RUN.build.log"; exit 1; }
mkdir -p "$RUN"
"$here/host/db.sh"
: >"$RUN/mail.log"; : >"$RUN/push.log"
setsid python3 "$here/stubs/smtp_server.py" 2525 "$RUN/mail.log" >"$RUN/smtp.out" 2>&1 & echo $! >"$RUN/smtp.pid"
setsid python3 "$here/stubs/push_gateway.py" 9200 "$RUN/push.log" >"$RUN/push.out" 2>&1 & echo $! >"$RUN/push.pid"
root="$here/GalnoVo.Api/src"
MONO_IOMAP=all setsid fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:9100 \
    >"$RUN/fastcgi.log" 2>&1 & echo $! >"$RUN/fastcgi.pid"
sed -e "s|RUN/|$RUN/|g" -e "s|ROOT|$root|g" "$here/host/nginx.conf" >"$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf" -p "$RUN"
for i in $(seq 1 120); do
    curl -sf -o /dev/null "http://127.0.0.1:8080/Home/Index" && break
    sleep 1
done
echo "GalnoVo back end: http://127.0.0.1:8080/ (logs in $RUN; ./stop.sh stops it)"
