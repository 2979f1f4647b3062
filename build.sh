#!/usr/bin/env bash
# Builds FirmwareUpdater, its stand-ins in stubs/ and its tests; `./build.sh test` then runs the
# tests under Mono and Xvfb. What this machine lacks (Mono, Xvfb, gcc) is installed with apt-get.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v gcc >/dev/null \
   || [ ! -e /usr/lib/mono/4.5/Facades/System.Runtime.dll ] || [ ! -e /usr/lib/mono/4.5/System.Windows.Forms.dll ]; then
    sudo=$([ "$(id -u)" = 0 ] || echo sudo)
    $sudo apt-get update -qq
    $sudo apt-get install -y -qq mono-devel libmono-system-windows-forms4.0-cil xvfb xauth gcc
fi
dotnet build tests/FirmwareUpdater.Tests.csproj
if [ "${1:-}" = test ]; then
    out=tests/bin/Debug/net48
    MONO_IOMAP=all xvfb-run -a mono $out/xunit.console.exe $out/FirmwareUpdater.Tests.dll -noshadow -parallel none
fi
