#!/usr/bin/env bash
# Starts the built editor under Mono, optionally on a model file: ./run-editor.sh [model.kvtmodel]
# Mono keeps its registry in files. The record written below, that the .NET Framework 3.5 is
# installed, stands in for the Windows registry of a machine that has it (Program.IsNetfx35Installed
# reads it). Without a display the editor runs under Xvfb.
set -eu
root="$(cd "$(dirname "$0")" && pwd)"
exe="$root/PersistenceModelEditor/bin/Debug/PersistenceModelEditor.exe"
[ -f "$exe" ] || dotnet build "$root/PersistenceModelEditor/PersistenceModelEditor.csproj" >&2
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$HOME/.mono/registry}"
key="$MONO_REGISTRY_PATH/LocalMachine/software/microsoft/net framework setup/ndp/v3.5"
mkdir -p "$key"
echo '<values><value name="Install" type="int">1</value></values>' > "$key/values.xml"
export MONO_IOMAP=all
args=()
[ $# -gt 0 ] && args+=("$(realpath "$1")")
if [ -n "${DISPLAY:-}" ]; then
  exec mono "$exe" "${args[@]}"
else
  exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "${args[@]}"
fi
