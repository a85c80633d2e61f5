#!/usr/bin/env bash
# Builds every project of VpnShield.slnx and runs all tests under Mono; the tests get an Xvfb
# display of their own when DISPLAY is not set.
set -euo pipefail
cd "$(dirname "$0")"

dotnet build VpnShield.slnx -c Release -nologo -v quiet

packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')"
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
tests=tests/Torvarel.VpnShield.Tests/bin/Release/net48/Torvarel.VpnShield.Tests.dll
log="$(mktemp)"
trap 'rm -f "$log"' EXIT

run=(mono "$runner" "$tests" -noshadow -parallel none)
if [ -z "${DISPLAY:-}" ]; then
  run=(xvfb-run -a "${run[@]}")
fi

status=0
"${run[@]}" 2>&1 | tee "$log" || status=$?
summary="$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$log" | tail -1)"
if [ -n "$summary" ]; then
  read -r total errors failed skipped <<<"$(echo "$summary" | tr -dc '0-9 ,' | tr ',' ' ')"
  echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"
fi
exit "$status"
