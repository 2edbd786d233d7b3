#!/bin/bash
# Builds every project that is in the build and runs the xunit tests under Mono (xvfb-run for windows).
set -eo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build -nologo -v q Accomplice.slnx
# The tests start the program inside the runner's own process, so the runner carries the
# program's settings file (its .config) and runs the tests without a separate app domain.
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/* bin/Tests/
cp AccompliceApp/App.config bin/Tests/xunit.console.exe.config
# Mono's file dialog opens in the last folder it kept (~/.mono/mwf_config), which an earlier run may
# have removed; the tests' file dialogs start in the tests' own folder.
mkdir -p ~/.mono
printf '<MWFConfig>\n  <FileDialog>\n    <value name="LastFolder" type="string">%s</value>\n  </FileDialog>\n</MWFConfig>\n' "$PWD/bin/Tests" > ~/.mono/mwf_config
out=$(mktemp)
status=0
# The runner runs in a session of its own: what the tests started and left running (a stand-in, a
# second copy of the program) ends with it, and holds no output open, when the runner ends or dies.
setsid xvfb-run -a mono bin/Tests/xunit.console.exe bin/Tests/Tests.dll -noshadow -noappdomain "$@" >"$out" 2>&1 &
runner=$!
trap 'kill -- -$runner 2>/dev/null' EXIT
tail -f -n +1 --pid=$runner "$out" &
wait $runner || status=$?
wait
# The plain closing line: N passed, N failed.
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$out" |
  { read total errors failed skipped; echo "xunit: $((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"; }
rm -f "$out"
exit $status
