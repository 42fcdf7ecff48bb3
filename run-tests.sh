#!/bin/bash
# Builds every part and runs the tests under Mono (in a virtual X display); ends with "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
# The Windows programs that the add-in and the updater start are the stand-ins in stubs/Windows. (The runner runs the
# tests in their folder, out/Tests, which is their program folder, as the start must: see README.)
export PATH="$PWD/stubs/Windows:$PATH"
dotnet build telteZo.sln -nologo -v:q -clp:ErrorsOnly || exit 1
RUNNER=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472" -name xunit.console.exe | head -1)
timeout 2400 xvfb-run -a mono "$RUNNER" out/Tests/Tests.dll -noshadow -xml out/Tests/results.xml "$@" | tee out/Tests/run.log
status=$?
awk -F'[:,] *' '/Tests  Total:/ {print $2-$4-$6-$8 " passed, " $6+$4 " failed"}' out/Tests/run.log
exit $status
