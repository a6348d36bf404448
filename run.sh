#!/usr/bin/env bash
# Starts the stand-ins (device on 127.0.0.1:5000, its serial port pair, update server on 127.0.0.1:8765)
# and the program.
set -u
cd "$(dirname "$0")"
[ -f src/Renrorix/bin/Debug/Renrorix.exe ] || dotnet build Renrorix.slnx -nologo -v q
[ -f stubs/ptyshim.so ] || gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
[ -f stubs/libuser32.so ] || gcc -shared -fPIC -o stubs/libuser32.so stubs/user32.c -lX11 -lXtst
socat pty,raw,echo=0,link=/tmp/m5boot pty,raw,echo=0,link=/tmp/m5com & pids=$!
sleep 0.5
python3 stubs/m5device.py --port 5000 --boot-tty /tmp/m5boot & pids="$pids $!"
python3 -m http.server 8765 --bind 127.0.0.1 --directory stubs/update >/dev/null 2>&1 & pids="$pids $!"
trap 'kill $pids 2>/dev/null' EXIT
export MONO_IOMAP=all PATH="$PWD/stubs:$PATH"
export LD_PRELOAD="$PWD/stubs/ptyshim.so" LD_LIBRARY_PATH="$PWD/stubs"
exe=src/Renrorix/bin/Debug/Renrorix.exe
if [ -n "${DISPLAY:-}" ]; then mono $exe "$@"; else xvfb-run -a -s "-screen 0 1280x900x24" mono $exe "$@"; fi
