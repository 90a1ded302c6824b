#!/bin/bash
# Builds the site and the tests, starts the site, runs the tests, stops the site.
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
cd "$ROOT"
export MONO_IOMAP=all
dotnet build src/Vacation.csproj -nologo -v q
dotnet build tests/Vacation.Tests -nologo -v q
./start.sh
trap './start.sh stop' EXIT
export VACATION_URL="http://127.0.0.1:${VACATION_PORT:-8080}"
dotnet test tests/Vacation.Tests --no-build -nologo
