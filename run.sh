#!/usr/bin/env bash
# Starts the launcher under Mono, as its users run it, from the folder ./run (or $PS2LUNCH_DIR):
# builds the program there with its language file and the stand-ins it calls (libuser32.so,
# PS2LunchKill.exe and PS2LunchCDVD.exe beside the exe, the emulator stand-in as
# PCSX2/pcsx2.exe with its plugin settings, stubs/bin on PATH), sets MONO_IOMAP=all, and uses
# Xvfb when there is no display. Arguments go to the program (one argument: the game to run
# hidden).
set -euo pipefail
top=$(cd "$(dirname "$0")" && pwd)
dir=${PS2LUNCH_DIR:-$top/run}
mkdir -p "$dir"
dotnet build "$top/src/PS2Lunch.csproj" -nologo -v q -o "$top/run/.bin" >/dev/null
cp -r "$top/run/.bin/." "$dir/"
bash "$top/stubs/build.sh" "$dir"
mkdir -p "$dir/PCSX2" && cp "$top/stubs/.build/pcsx2.exe" "$dir/PCSX2/pcsx2.exe"
# A set-up emulator has its plugins' settings in the registry (the ISO profiles and the Default
# profile's registry export need them): made where missing.
mono "$dir/PCSX2/pcsx2.exe" --setup
export MONO_IOMAP=all PATH="$top/stubs/bin:$PATH"
cd "$dir"
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a -s "-screen 0 1280x1024x24" mono PS2Lunch.exe "$@"
fi
exec mono PS2Lunch.exe "$@"
