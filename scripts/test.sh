#!/usr/bin/env bash
# Builds the program and runs all tests, after starting PostgreSQL and setting up the tracker's database.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/db.sh
# A test that hangs stops the run after 10 minutes instead of holding it.
dotnet test tests/Portfolio.Tests --blame-hang-timeout 10m --blame-hang-dump-type none
