#!/usr/bin/env bash
# Starts the machine's PostgreSQL 15, sets the postgres password and creates the database
# controlesdiarios, loading db/schema.sql only when the database was just created.
set -e
cd "$(dirname "$0")"
pg_lsclusters -h | grep -q online || pg_ctlcluster 15 main start
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres'\""
if ! su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = 'controlesdiarios'\"" | grep -q 1; then
  su postgres -c "createdb controlesdiarios"
  PGPASSWORD=postgres PGOPTIONS=--client-min-messages=warning psql -q -v ON_ERROR_STOP=1 -h localhost -U postgres -d controlesdiarios -f schema.sql
fi
