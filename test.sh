#!/usr/bin/env bash
# Builds the solution and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
dotnet test GalnoVo.slnx
