#!/usr/bin/env bash
# Installs what a new Debian machine lacks (Mono with WinForms, libgdiplus, Xvfb), builds, and
# runs the tests under Mono and Xvfb against the validation API stand-in on loopback port 5081.
set -eu
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! ldconfig -p | grep -q libgdiplus; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete libgdiplus libgtk2.0-0 xvfb xauth >/dev/null
fi
dotnet build LanbeRio.slnx -nologo -v q
export MONO_IOMAP=all
# Logs and the installer's files go to a folder of the run's own.
export XDG_CONFIG_HOME=$(mktemp -d)
mono stubs/ValidationServer/bin/Debug/net48/ValidationServer.exe 5081 stubs/AppConfig.json &
server=$!
trap 'kill $server 2>/dev/null; rm -rf "$XDG_CONFIG_HOME"' EXIT
sleep 2
cd tests/bin/Debug/net48
status=0
xvfb-run -a -s "-screen 0 1280x900x24" mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe \
    LanbeRio.Tests.dll -noshadow "$@" > runner.log 2>&1 || status=$?
cat runner.log
# The summary as one closing line: passed, failed (errors count as failed), skipped.
sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/p' runner.log | tail -n 1 |
    awk '{print $1-$2-$3-$4 " passed, " $2+$3 " failed, " $4 " skipped"}'
exit $status
