#!/usr/bin/env bash
# Builds everything and runs all tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
dotnet build Renrorix.slnx -nologo -v q
gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
gcc -shared -fPIC -o stubs/libuser32.so stubs/user32.c -lX11 -lXtst
export MONO_IOMAP=all HOME="$(mktemp -d)" PATH="$PWD/stubs:$PATH" LD_PRELOAD="$PWD/stubs/ptyshim.so" LD_LIBRARY_PATH="$PWD/stubs"
timeout 1200 xvfb-run -a mono "$runner" tests/Renrorix.Tests/bin/Debug/Renrorix.Tests.dll -parallel none -noappdomain
