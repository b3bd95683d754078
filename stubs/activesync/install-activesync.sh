#!/bin/sh
# Stand-in for ActiveSync on the desktop, for the installer: writes its two registry values into a
# Mono registry folder (start the installer with MONO_REGISTRY_PATH=<folder>/registry) and puts the
# application manager stand-in in its install folder, <folder>/ActiveSync.
#   usage: stubs/activesync/install-activesync.sh <folder>
set -e
dir=$(cd "$(dirname "$0")" && pwd)
root=$(mkdir -p "$1" && cd "$1" && pwd)
machine="$root/registry/LocalMachine/software/microsoft"
mkdir -p "$root/ActiveSync" "$machine/windows ce services" "$machine/windows/currentversion/app paths/ceappmgr.exe"
cp "$dir/CEAPPMGR.EXE" "$root/ActiveSync/CEAPPMGR.EXE"
printf '<values>\n<value name="InstalledDir"\ntype="string">%s</value>\n</values>\n' "$root/ActiveSync" > "$machine/windows ce services/values.xml"
printf '<values>\n<value name=""\ntype="string">%s</value>\n</values>\n' "$root/ActiveSync/CEAPPMGR.EXE" > "$machine/windows/currentversion/app paths/ceappmgr.exe/values.xml"
