#!/usr/bin/env bash
# Builds everything and runs the tests under Mono, with a virtual display for the windows.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
xvfb-run -a dotnet test CalvaRa.sln
