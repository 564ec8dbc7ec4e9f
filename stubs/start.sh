#!/bin/bash
# Starts the launcher as a user would, against the stand-ins: the stand-in vendor server on this
# machine, and a scratch HOME that holds both simulators' stand-in installs (UserCfg.opt naming a
# Packages folder with Community/). The launcher runs from a scratch install folder ($SCRATCH/app)
# beside the Updater, under Xvfb when there is no display.
# usage: stubs/start.sh [launcher arguments]        SCRATCH=<folder> (default /tmp/dormelia)
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
scratch=${SCRATCH:-/tmp/dormelia}
build=$root/IxreLio/bin/Debug/net48
[ -f "$build/IxreLio.exe" ] || dotnet build "$root/IxreLio.sln" >/dev/null

mkdir -p "$scratch/app"
cp -r "$build/." "$scratch/app/"
cp "$root/Updater/bin/Debug/net48/Updater.exe" "$scratch/app/"

# The simulators' installs: Steam's MSFS 2020 and the Store's MSFS 2024.
sim2020="$scratch/home/.config/Microsoft Flight Simulator"
sim2024="$scratch/home/.local/share/Packages/Microsoft.Limitless_8wekyb3d8bbwe/LocalCache"
for s in "2020:$sim2020" "2024:$sim2024"; do
    folder=${s#*:}
    packages="$scratch/msfs${s%%:*}/Packages"
    mkdir -p "$folder" "$packages/Community"
    [ -f "$folder/UserCfg.opt" ] || printf 'Version 1\nInstalledPackagesPath "%s"\n' "$packages" > "$folder/UserCfg.opt"
done

if ! (exec 3<>/dev/tcp/127.0.0.1/32556) 2>/dev/null; then
    server=$root/stubs/VendorServer/bin/Debug/net48
    mono "$server/VendorServer.exe" "$server/data" "$scratch/server" > "$scratch/server.log" 2>&1 &
    sleep 2
fi

export HOME="$scratch/home" DORMELIA_SERVER=127.0.0.1 MONO_IOMAP=all PATH="$root/stubs/explorer:$PATH"
cd "$scratch/app"
if [ -n "$DISPLAY" ]; then exec mono IxreLio.exe "$@"; fi
exec xvfb-run -a -s "-screen 0 1600x1000x24" mono IxreLio.exe "$@"
