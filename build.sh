#!/usr/bin/env bash
# Builds every project of VpnShield.slnx and the Windows API stand-ins of stubs/, places the
# stand-ins beside the built assemblies and runs all tests under Mono; the tests get an Xvfb
# display of their own when DISPLAY is not set.
set -euo pipefail
cd "$(dirname "$0")"

dotnet build VpnShield.slnx -c Release -nologo -v quiet

mkdir -p stubs/bin
for lib in rasapi32 wlanapi wininet user32 advapi32; do
  gcc -shared -fPIC -O2 -o "stubs/bin/lib$lib.so" "stubs/$lib.c" -lpthread
done
for dir in */bin/Release/net48 tests/*/bin/Release/net48; do
  [ -d "$dir" ] && cp stubs/bin/*.so "$dir/"
done
# The store-app plug-in and its WinRT stand-in go beside the program.
cp Torvarel.VpnShield.WinStore/bin/Release/net48/{Torvarel.VpnShield.WinStore,Windows}.dll Torvarel.VpnShield/bin/Release/net48/
# The Task Scheduler stand-in takes the place of the TaskScheduler package's assembly at run time.
for dir in Torvarel.VpnShield/bin/Release/net48 tests/*/bin/Release/net48; do
  cp stubs/TaskScheduler/bin/Release/net48/Microsoft.Win32.TaskScheduler.dll "$dir/"
done

# The tests run in the runner's own application domain (Windows Forms under Mono keeps to one),
# so the runner gets the program's configuration (App.config).
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')"
runner=tests/Torvarel.VpnShield.Tests/bin/runner
mkdir -p "$runner"
cp "$packages"/xunit.runner.console/2.9.3/tools/net48/* "$runner/"
cp Torvarel.VpnShield/App.config "$runner/xunit.console.exe.config"
tests=tests/Torvarel.VpnShield.Tests/bin/Release/net48/Torvarel.VpnShield.Tests.dll
log="$(mktemp)"
trap 'rm -f "$log"' EXIT

run=(mono "$runner/xunit.console.exe" "$tests" -noshadow -noappdomain -parallel none)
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
