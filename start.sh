#!/usr/bin/env bash
# Builds and starts FirmwareUpdater under Mono, on $DISPLAY, or under Xvfb when there is none.
# The stand-in printers are the subfolders of $STUB_PRINTERS (see README.md).
set -euo pipefail
cd "$(dirname "$0")"
./build.sh
cd bin/Debug/net48
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then exec mono FirmwareUpdater.exe; fi
exec xvfb-run -a mono FirmwareUpdater.exe
