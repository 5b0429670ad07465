#!/usr/bin/env bash
# Ends what ./start.sh started: nginx, fastcgi-mono-server4, the stand-ins and PostgreSQL.
RUN=${GALNOVO_RUN:-/tmp/galnovo}
[ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null
for name in fastcgi smtp push; do
    [ -f "$RUN/$name.pid" ] && kill -- -"$(cat "$RUN/$name.pid")" 2>/dev/null
    rm -f "$RUN/$name.pid"
done
if [ -f "$RUN/pg/PG_VERSION" ]; then
    if [ "$(id -u)" = 0 ]; then runuser -u postgres -- /usr/lib/postgresql/15/bin/pg_ctl -D "$RUN/pg" stop -m fast >/dev/null 2>&1
    else /usr/lib/postgresql/15/bin/pg_ctl -D "$RUN/pg" stop -m fast >/dev/null 2>&1; fi
fi
true
