#!/bin/sh
# Starts RalvoNex Manager under Mono with the stand-ins of this folder, in the working directory
# run/ of the checkout, with a host dongle stand-in (COM7, slaves 1234 and 5678) plugged in.
set -e
here=$(cd "$(dirname "$0")" && pwd)
"$here/build.sh"
mkdir -p "$here/../run"
cd "$here/../run"
python3 "$here/dongle.py" &
dongle=$!
trap 'kill $dongle 2>/dev/null' EXIT INT TERM
sleep 1
"$here/env.sh" mono "$here/../src/bin/Debug/net48/RalvoNex.exe"
