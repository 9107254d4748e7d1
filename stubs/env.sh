#!/bin/sh
# Runs a command with the stand-ins of this folder loaded into Mono: kernel32 by LD_PRELOAD,
# user32 from LD_LIBRARY_PATH, System.Management from MONO_PATH.
here=$(cd "$(dirname "$0")" && pwd)
LD_PRELOAD="$here/bin/libkernel32.so" LD_LIBRARY_PATH="$here/bin" MONO_PATH="$here/bin" MONO_IOMAP=all exec "$@"
