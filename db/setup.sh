#!/usr/bin/env bash
# Sets up the database the library uses: installs PostgreSQL and the DejaVu fonts where missing, starts the
# cluster, creates the role and the database (the first argument, default daldenia) and applies db/schema.sql,
# which drops and creates its own objects. Safe to run again.
set -euo pipefail
cd "$(dirname "$0")"
missing=""
[ -x /usr/lib/postgresql/15/bin/postgres ] || missing="postgresql"
[ -f /usr/share/fonts/truetype/dejavu/DejaVuSans.ttf ] || missing="$missing fonts-dejavu-core"
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
pg_lsclusters -h | grep -q "^15 main" || pg_createcluster 15 main >/dev/null
pg_ctlcluster 15 main start >/dev/null 2>&1 || pg_ctlcluster 15 main status >/dev/null
psql_() { su postgres -c "psql -v ON_ERROR_STOP=1 -qAt $*"; }
[ "$(psql_ "-c \"SELECT 1 FROM pg_roles WHERE rolname = 'daldenia'\"")" = 1 ] ||
  psql_ "-c \"CREATE ROLE daldenia LOGIN PASSWORD 'daldenia'\""
db="${1:-daldenia}"
[ "$(psql_ "-c \"SELECT 1 FROM pg_database WHERE datname = '$db'\"")" = 1 ] ||
  psql_ "-c \"CREATE DATABASE $db OWNER daldenia\""
# schema.sql drops and creates its own objects, so the database always has the current schema.
PGPASSWORD=daldenia PGOPTIONS="-c client_min_messages=warning" psql -v ON_ERROR_STOP=1 -q -h localhost -U daldenia -d "$db" -f schema.sql
