#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono and Xvfb (the README's test command).
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build Flounder.sln -c Debug -nologo -v q
export MONO_IOMAP=all
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" "${HELPER_BUILD:-.}/testout/Tests.dll" -noshadow -parallel none "$@"
