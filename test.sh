#!/usr/bin/env bash
# Builds and starts the back end with its database and stand-ins (./start.sh), runs the tests
# against it, and stops it again.
set -uo pipefail
cd "$(dirname "$0")"
./start.sh || { ./stop.sh; exit 1; }
dotnet test tests/GalnoVo.Tests/GalnoVo.Tests.csproj --no-build -v q
rc=$?
./stop.sh
exit $rc
