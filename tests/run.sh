#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono and Xvfb (the README's test command).
# The console runner is copied into testout/runner/, so that what Flounder writes beside the running
# program (Config.xml, log/) stays there.
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build Flounder.sln -c Debug -nologo -v q
export MONO_IOMAP=all
TESTOUT="${HELPER_BUILD:-.}/testout"
mkdir -p "$TESTOUT/runner"
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.* "$TESTOUT/runner/"
xvfb-run -a mono "$TESTOUT/runner/xunit.console.exe" "$TESTOUT/Tests.dll" -noshadow -parallel none "$@"
