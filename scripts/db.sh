#!/usr/bin/env bash
# Starts PostgreSQL 15 and creates the tracker's role, database and schema (src/Database/schema.sql).
# Safe to run again.
set -euo pipefail
cd "$(dirname "$0")/.."

pg_lsclusters -h | grep -q "^15 main" || pg_createcluster 15 main
pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start
for _ in $(seq 60); do pg_isready -q -h localhost && break; sleep 1; done

as_postgres() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@"; }
if [ -z "$(as_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = 'portfolio'")" ]; then
	as_postgres -c "CREATE ROLE portfolio LOGIN PASSWORD 'portfolio'"
fi
if [ -z "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = 'portfoliodb'")" ]; then
	as_postgres -c "CREATE DATABASE portfoliodb OWNER portfolio"
fi
PGPASSWORD=portfolio PGOPTIONS="-c client_min_messages=warning" psql -v ON_ERROR_STOP=1 -q -h localhost -U portfolio -d portfoliodb -f src/Database/schema.sql
