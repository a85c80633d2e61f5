#!/usr/bin/env bash
# Starts VPN Shield (built by ./build.sh) under Mono with the stand-ins of stubs/: the DLL
# stand-ins lie beside the exe, the xdg-open stand-in comes first on the PATH, and the account
# server stand-in listens at the address of the program's configuration. Without a DISPLAY it
# starts its own Xvfb, with a system tray (trayer) when one is installed. Arguments go to the
# program.
set -euo pipefail
cd "$(dirname "$0")"

exe=Torvarel.VpnShield/bin/Release/net48/Torvarel.VpnShield.exe
[ -f "$exe" ] || { echo "Run ./build.sh first." >&2; exit 1; }
export PATH="$PWD/stubs:$PATH"

pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
address="$(sed -n 's/.*key="AccountServerAddress" value="\([^"]*\)".*/\1/p' "$exe.config")"
python3 stubs/account_server.py --address "$address" &
pids+=($!)
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:57
  Xvfb "$DISPLAY" -screen 0 1024x768x24 -nolisten tcp >/dev/null 2>&1 &
  pids+=($!)
  sleep 1
  if command -v trayer >/dev/null; then
    trayer --edge top --align right --widthtype request --height 32 >/dev/null 2>&1 &
    pids+=($!)
  fi
fi

mono "$exe" "$@"
