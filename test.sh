#!/usr/bin/env bash
# Installs what is missing, builds everything and runs the tests under Mono, on Xvfb when no
# display is set. The programs run as their start commands run them: MONO_IOMAP=all, the browser
# stand-in on PATH, a home of their own, and ActiveSync's stand-in for the installer.
set -uo pipefail
cd "$(dirname "$0")"
./build.sh || exit 1
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path "*net472*" | head -n 1)
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :97 -screen 0 1024x768x24 >/dev/null 2>&1 &
    xvfb=$!
    export DISPLAY=:97
    sleep 2
fi
work=$(mktemp -d)
stubs/activesync/install-activesync.sh "$work/activesync"
export HOME="$work/home" MONO_IOMAP=all MONO_REGISTRY_PATH="$work/activesync/registry"
export PATH="$PWD/stubs/bin:$PATH" IEXPLORE_LOG="$work/iexplore.log" CEAPPMGR_LOG="$work/ceappmgr.log" TMPDIR="$work/tmp"
mkdir -p "$HOME" "$TMPDIR"
unset CE_DEVICE_HOME
timeout 1800 mono "$runner" build/InfoKeeper.Tests.exe -noshadow -parallel none "$@" | tee "$work/out.txt"
status=${PIPESTATUS[0]}
[ -n "${xvfb:-}" ] && kill "$xvfb" 2>/dev/null
# The closing line that CI reads: N passed, N failed.
awk '/Total: [0-9]+/ { gsub(/,/, ""); for (i = 1; i <= NF; i++) v[$i] = $(i + 1); print v["Total:"] - v["Failed:"] - v["Errors:"] - v["Skipped:"] " passed, " v["Failed:"] + v["Errors:"] " failed" }' "$work/out.txt" | tail -n 1
rm -rf "$work"
exit "$status"
