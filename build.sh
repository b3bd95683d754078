#!/usr/bin/env bash
# Installs what is missing (Mono with Windows Forms, Xvfb, gcc), then builds every part into
# build/: the programs, the library, the installer action, the stand-ins and the tests.
set -euo pipefail
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-devel"
[ -e /usr/lib/mono/4.5/System.Windows.Forms.dll ] || need="$need libmono-system-windows-forms4.0-cil"
command -v Xvfb >/dev/null || need="$need xvfb"
command -v gcc >/dev/null || need="$need gcc"
if [ -n "$need" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
dotnet build InfoKeeper.slnx -nologo -v q
# The device stand-in, beside the assemblies that import ceutil.dll, rapi.dll and toolhelp.dll.
gcc -shared -fPIC -O2 -o build/libceutil.so stubs/device/ceutil.c
gcc -shared -fPIC -O2 -o build/librapi.so stubs/device/rapi.c stubs/device/ceutil.c
gcc -shared -fPIC -O2 -o build/libtoolhelp.so stubs/device/toolhelp.c
