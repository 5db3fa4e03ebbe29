#!/usr/bin/env bash
# Stand-in for the web engine's installer: puts Scada.WebEngine.WebApplication.zip, holding a tiny
# Content/WebEngineSite/bin/Scada.WebEngine.Data.dll of the given assembly version, into
# <dir>/WebEngine and names <dir> in the registry value HKLM\SOFTWARE\DRABEVAN\DataDir\ProgramData_<n>
# (Mono's own registry; writing HKLM needs root). Needs Mono's mcs and csharp, and python3.
# Usage: install-webengine.sh <dir> <version> <n>
set -euo pipefail
dir=$(realpath -m "$1")
work=$(mktemp -d)
trap 'rm -rf "$work"' EXIT

mkdir -p "$work/Content/WebEngineSite/bin" "$dir/WebEngine"
echo "[assembly: System.Reflection.AssemblyVersion(\"$2\")]" > "$work/Version.cs"
mcs -target:library -out:"$work/Content/WebEngineSite/bin/Scada.WebEngine.Data.dll" "$work/Version.cs"
rm -f "$dir/WebEngine/Scada.WebEngine.WebApplication.zip"
(cd "$work" && python3 -m zipfile -c "$dir/WebEngine/Scada.WebEngine.WebApplication.zip" Content)
csharp -e "Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"SOFTWARE\\DRABEVAN\\DataDir\").SetValue(\"ProgramData_$3\", @\"$dir\");"
echo "Installed web engine $2 in $dir as ProgramData_$3"
