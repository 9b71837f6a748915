#!/usr/bin/env bash
# Builds the stand-ins in stubs/ into the folder given (the program's folder): libuser32.so,
# PS2LunchKill.exe and PS2LunchCDVD.exe beside the program, and the programs that stubs/bin's
# scripts run (pcsx2.exe for the emulator, Reg.exe) under stubs/.build.
set -euo pipefail
stubs=$(cd "$(dirname "$0")" && pwd)
dest=${1:?folder}
mkdir -p "$dest" "$stubs/.build"
gcc -shared -fPIC -O2 -o "$dest/libuser32.so" "$stubs/user32/user32.c"
mcs -nologo -target:winexe -out:"$dest/PS2LunchKill.exe" -r:System.Windows.Forms -r:System.Drawing "$stubs/kill/PS2LunchKill.cs" "$stubs/joypad/SharpDX.cs"
mcs -nologo -out:"$dest/PS2LunchCDVD.exe" "$stubs/cdvd/PS2LunchCDVD.cs"
mcs -nologo -out:"$stubs/.build/Reg.exe" "$stubs/reg/Reg.cs"
mcs -nologo -out:"$stubs/.build/pcsx2.exe" -r:System.Drawing "$stubs/emulator/Emulator.cs"
