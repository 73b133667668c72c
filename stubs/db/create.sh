#!/bin/sh
# Stand-in Oracle database (PostgreSQL on 127.0.0.1): creates the role and the database if missing and
# loads schema.sql into it (idempotent).
#   create.sh           create or update
#   create.sh --fresh   drop the database first, then create it empty and load schema.sql (tests, CI)
# Settings: DB_NAME, DB_USER, DB_PASSWORD (default centrala each), DB_PORT (5432).
# Run as root (psql as the postgres OS user via runuser) or as the postgres user.
set -eu
DB_NAME=${DB_NAME:-centrala}
DB_USER=${DB_USER:-centrala}
DB_PASSWORD=${DB_PASSWORD:-centrala}
DB_PORT=${DB_PORT:-5432}
HERE=$(cd "$(dirname "$0")" && pwd)

admin() {
  if [ "$(id -un)" = postgres ]; then psql -p "$DB_PORT" -v ON_ERROR_STOP=1 -qAt "$@"
  else runuser -u postgres -- psql -p "$DB_PORT" -v ON_ERROR_STOP=1 -qAt "$@"; fi
}

# Several test runs may call this at once: the role is made only when missing (a lost race is harmless).
if [ "$(admin -c "select 1 from pg_roles where rolname = '$DB_USER'")" != 1 ]; then
  admin -c "create role \"$DB_USER\" login password '$DB_PASSWORD'" || true
fi

if [ "${1:-}" = --fresh ]; then
  admin -c "drop database if exists \"$DB_NAME\" with (force)"
fi

if [ "$(admin -c "select 1 from pg_database where datname = '$DB_NAME'")" != 1 ]; then
  admin -c "create database \"$DB_NAME\" owner \"$DB_USER\" encoding 'UTF8' template template0"
fi

PGPASSWORD=$DB_PASSWORD psql -h 127.0.0.1 -p "$DB_PORT" -U "$DB_USER" -d "$DB_NAME" -v ON_ERROR_STOP=1 -q -f "$HERE/schema.sql"
PGPASSWORD=$DB_PASSWORD psql -h 127.0.0.1 -p "$DB_PORT" -U "$DB_USER" -d "$DB_NAME" -v ON_ERROR_STOP=1 -q \
  -v refunds_url="${REFUNDS_URL:-http://127.0.0.1:8091}" -f "$HERE/setup.sql"
echo "database $DB_NAME ready on 127.0.0.1:$DB_PORT (user $DB_USER)"
