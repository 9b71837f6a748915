#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, and runs every test under Mono inside Xvfb.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
out="$top/tests/PS2Lunch.Tests/bin/Debug/net48"
dotnet build "$top/tests/PS2Lunch.Tests/PS2Lunch.Tests.csproj" -nologo -v q
bash "$top/stubs/build.sh" "$out"
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net472*' | head -n 1)
# The tests get a home of their own: the emulator's ~/PCSX2 and Mono's registry live there.
export MONO_IOMAP=all PATH="$top/stubs/bin:$PATH" HOME=$(mktemp -d)
cd "$out"
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" PS2Lunch.Tests.dll -noshadow "$@"
