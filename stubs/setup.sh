#!/usr/bin/env bash
# Machine and database setup. Installs what this machine lacks (mono-complete, xvfb, PostgreSQL)
# through apt-get; then, with PostgreSQL standing in for SQL Server, starts the local cluster and
# creates the role and database of App.config's connection string, the T-SQL functions isnull and
# getdate that the given SQL calls, and the tables. Safe to run again.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
missing=()
command -v mono >/dev/null || missing+=(mono-complete)
command -v xvfb-run >/dev/null || missing+=(xvfb)
command -v pg_ctlcluster >/dev/null || missing+=(postgresql)
if [ ${#missing[@]} -gt 0 ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${missing[@]}"
fi
if ! pg_isready -q -h 127.0.0.1; then
  # A server stopped without its shutdown leaves lock files naming a pid that may be reused.
  for lock in /var/run/postgresql/.s.PGSQL.*.lock "$(pg_lsclusters -h | awk 'NR==1 {print $6}')/postmaster.pid"; do
    [ -f "$lock" ] && [ "$(ps -o comm= -p "$(head -1 "$lock")")" != postgres ] && rm -f "$lock"
  done
  pg_ctlcluster $(pg_lsclusters -h | awk 'NR==1 {print $1" "$2}') start
fi
for i in $(seq 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -q $1"; }
admin "-c \"DO \\\$\\\$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'sorting') THEN CREATE ROLE sorting LOGIN PASSWORD 'sorting'; END IF; END \\\$\\\$\""
admin "-tc \"SELECT 1 FROM pg_database WHERE datname = 'comsorting'\"" | grep -q 1 || admin "-c \"CREATE DATABASE comsorting OWNER sorting\""
export PGPASSWORD=sorting PGOPTIONS='-c client_min_messages=warning'
psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U sorting -d comsorting <<'SQL'
CREATE OR REPLACE FUNCTION isnull(anycompatible, anycompatible) RETURNS anycompatible
    AS 'SELECT coalesce($1, $2)' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp
    AS 'SELECT localtimestamp' LANGUAGE sql STABLE;
SQL
psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U sorting -d comsorting -f "$here/../ComSortingRepository/sql/schema.sql"
echo "database comsorting ready"
