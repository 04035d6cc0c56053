#!/usr/bin/env bash
# Builds the solution and runs every test under mono (net48), with Xvfb for WinForms.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all

dotnet build Ralmezo.OTS.sln -nologo -v:q -clp:ErrorsOnly

# The backend stand-in serves the add-in's jobs during the tests.
source stubs/OtsServer/serve.sh

runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
status=0
xvfb-run -a mono "$runner" tests/Ralmezo.OTS.Tests/bin/Debug/net48/Ralmezo.OTS.Tests.dll -noshadow 2>&1 | tee "$log" || status=$?

# The runner's summary as one closing line: "N passed, N failed".
summary=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" "$log" | tail -n 1 || true)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
rm -f "$log"
if [ -z "$summary" ]; then echo "no test summary"; exit 1; fi
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
exit $status
