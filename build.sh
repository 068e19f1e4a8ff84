#!/usr/bin/env bash
# Builds the native stand-in and every project into out/, then runs all the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p out
gcc -O2 -Wall -shared -fPIC -o out/libComponentSystem.231.so stubs/ComponentSystem/*.c
dotnet build ComponentSystem.slnx -nologo -v quiet
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" out/Tests.dll -noshadow
