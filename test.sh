#!/usr/bin/env bash
# Restores and builds the solution, then runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Common.slnx -c Release -nologo -v q
# Every request of the tests, to 127.0.0.1 or to an address that the code names, goes to the
# tests' own listener on this machine.
export http_proxy=http://127.0.0.1:18431/ https_proxy=http://127.0.0.1:18431/
status=0
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
  tests/Common.Tests/bin/Release/net48/Common.Tests.dll -noappdomain | tee /tmp/common-tests.log || status=$?
# The plain closing line, from xunit's summary.
read -r total errors failed skipped < <(grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' \
  /tmp/common-tests.log | grep -oE '[0-9]+' | xargs)
echo "$((total - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"
exit "$status"
