#!/usr/bin/env bash
# Starts the program on http://127.0.0.1:5000 with what it needs: PostgreSQL with the tracker's
# schema, and the price stand-in (stubs/PriceApi) on 127.0.0.1:5100.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/db.sh
dotnet build stubs/PriceApi -nologo -v q
dotnet stubs/PriceApi/bin/Debug/net10.0/PriceApi.dll --urls http://127.0.0.1:5100 &
PRICE_API=$!
trap 'kill $PRICE_API' EXIT
export ASPNETCORE_ENVIRONMENT=Development PriceApiBaseAddress=http://127.0.0.1:5100
dotnet run --project src --urls http://127.0.0.1:5000
