#!/usr/bin/env bash
# Builds LanbeRio and starts it against the validation API stand-in on loopback port 5080 (the
# port in LanbeRio/App.config), on the current DISPLAY, else under Xvfb.
set -eu
cd "$(dirname "$0")"
dotnet build LanbeRio.slnx -nologo -v q
export MONO_IOMAP=all
# Mono draws ProgressBarRenderer (TextProgressBar's background) only with its GTK visual styles.
export MONO_VISUAL_STYLES=gtkplus
mono stubs/ValidationServer/bin/Debug/net48/ValidationServer.exe 5080 stubs/AppConfig.json &
server=$!
trap 'kill $server' EXIT
sleep 2
cd LanbeRio/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then mono LanbeRio.exe; else xvfb-run -a -s "-screen 0 1280x900x24" mono LanbeRio.exe; fi
