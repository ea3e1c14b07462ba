#!/usr/bin/env bash
# Installs what is missing, sets the database up, builds and runs the tests (under Xvfb: the
# window's controls need a display).
set -euo pipefail
cd "$(dirname "$0")"
# The displays get product names in the machine's default encoding; the tests' names are Chinese.
export LC_ALL=C.UTF-8
bash stubs/setup.sh
dotnet build ComSorting.sln
xvfb-run -a dotnet test tests/ComSorting.Tests.csproj --no-build
