#!/usr/bin/env bash
# Builds FirmwareUpdater and its stand-ins in stubs/; `./build.sh test` builds the tests too and
# runs them under Mono and Xvfb. What this machine lacks (Mono, Xvfb, gcc) is installed with apt-get.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v gcc >/dev/null \
   || [ ! -e /usr/lib/mono/4.5/Facades/System.Runtime.dll ] || [ ! -e /usr/lib/mono/4.5/System.Windows.Forms.dll ]; then
    sudo=$([ "$(id -u)" = 0 ] || echo sudo)
    $sudo apt-get update -qq
    $sudo apt-get install -y -qq mono-devel libmono-system-windows-forms4.0-cil xvfb xauth gcc
fi
if [ "${1:-}" = test ]; then
    dotnet build tests/FirmwareUpdater.Tests.csproj
    out=tests/bin/Debug/net48
    MONO_IOMAP=all xvfb-run -a mono $out/xunit.console.exe $out/FirmwareUpdater.Tests.dll -noshadow -parallel none
else
    dotnet build FirmwareUpdater.csproj
fi
