#!/bin/bash
# Builds the suite and runs the tests under Mono and Xvfb. Log only writes under a path whose first
# segment holds a colon, so the tests run from out/C:/Tests, with the runner beside them so that
# Application.StartupPath is that folder too.
set -e
cd "$(dirname "$0")/.."
dotnet build Suite.sln -v q -nologo
rm -rf "out/C:/Tests" && mkdir -p "out/C:" && cp -r bin/Tests "out/C:/Tests"
cp -n ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/* "out/C:/Tests/"
# ZalroRia's GetNetPort runs netstat: the stand-in comes first on the path.
mkdir -p out/bin && cp stubs/netstat out/bin/ && export PATH="$PWD/out/bin:$PATH"
set +e
MONO_IOMAP=all xvfb-run -a mono "out/C:/Tests/xunit.console.exe" "out/C:/Tests/Tests.dll" -parallel none -noshadow "$@" | tee out/test.log
rc=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2 \3/p' out/test.log | tail -1 | { read t e f; echo "$((t-f)) passed, $((f+e)) failed"; }
exit $rc
