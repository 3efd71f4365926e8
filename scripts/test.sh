#!/usr/bin/env bash
# Builds the program and runs all tests, after starting PostgreSQL and setting up the tracker's database.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/db.sh
dotnet test tests/Portfolio.Tests
