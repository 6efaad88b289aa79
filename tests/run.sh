#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono and Xvfb (the README's test command).
# The console runner and the shipped configuration files are copied into testout/runner/, so that what
# Flounder writes beside the running program (Config.xml, log/) stays there.
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build Flounder.sln -c Debug -nologo -v q
TESTOUT="${HELPER_BUILD:-.}/testout"
mkdir -p "$TESTOUT/runner"
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.* "$TESTOUT/runner/"
cp "$TESTOUT"/*.xml "$TESTOUT/runner/"   # the shipped configuration, beside the running program
xvfb-run -a mono "$TESTOUT/runner/xunit.console.exe" "$TESTOUT/Tests.dll" -noshadow -parallel none "$@"
