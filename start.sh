#!/usr/bin/env bash
# Builds, starts the OTS backend stand-in and the Excel stand-in with the add-in; type commands at it.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all

dotnet build Ralmezo.OTS.sln -nologo -v:q -clp:ErrorsOnly
source stubs/OtsServer/serve.sh
echo "OTS backend stand-in started (log: ots-server.log)"

host=(mono stubs/ExcelHost/bin/Debug/net48/ExcelHost.exe src/Ralmezo.OTS.Excel.Client/bin/Debug/net48/Ralmezo.OTS.Excel.Client.dll)
if [ -n "${DISPLAY:-}" ]; then "${host[@]}"; else xvfb-run -a "${host[@]}"; fi
