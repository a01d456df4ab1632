#!/usr/bin/env bash
# Builds the solution and runs every test under Mono with xunit's console runner.
set -e
cd "$(dirname "$0")/.."
dotnet build ZalroTro.slnx -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
MONO_IOMAP=all mono "$runner" tests/ZalroTro.Tests/bin/Debug/net48/ZalroTro.Tests.dll -parallel none -noshadow
