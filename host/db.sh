#!/usr/bin/env bash
# Starts a private PostgreSQL 15 cluster on 127.0.0.1:5433 (the database stand-in for SQL Server)
# and loads the schema into a fresh database galnovo.
set -euo pipefail
here=$(cd "$(dirname "$0")/.." && pwd)
RUN=${GALNOVO_RUN:-/tmp/galnovo}
PGBIN=/usr/lib/postgresql/15/bin
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
mkdir -p "$RUN"
[ "$(id -u)" = 0 ] && chown postgres "$RUN"
if [ ! -f "$RUN/pg/PG_VERSION" ]; then
    as_pg "$PGBIN/initdb" -D "$RUN/pg" -U postgres -A trust >/dev/null
fi
if ! as_pg "$PGBIN/pg_ctl" -D "$RUN/pg" status >/dev/null 2>&1; then
    as_pg "$PGBIN/pg_ctl" -D "$RUN/pg" -l "$RUN/pg.log" -w \
        -o "-c listen_addresses=127.0.0.1 -p 5433 -k $RUN" start >/dev/null
fi
psql() { command psql -h 127.0.0.1 -p 5433 -U postgres -v ON_ERROR_STOP=1 -q "$@"; }
psql -d postgres -c "DROP DATABASE IF EXISTS galnovo WITH (FORCE)"
psql -d postgres -c "DO \$\$BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname='galnovo') THEN CREATE ROLE galnovo LOGIN PASSWORD 'galnovo'; END IF; END\$\$"
psql -d postgres -c "CREATE DATABASE galnovo OWNER galnovo"
psql -d galnovo -U galnovo -f "$here/GalnoVo.Infrastructure/src/GalnoVoSchema.sql" >/dev/null
echo "PostgreSQL: 127.0.0.1:5433, database galnovo"
