#!/usr/bin/env bash
# Builds everything and runs the tests (they start the server stand-in themselves).
set -euo pipefail
cd "$(dirname "$0")"
bash stubs/setup.sh
dotnet build CloudShowManager.sln -nologo -v q -clp:ErrorsOnly
dotnet test CloudShowManager.sln --no-build
