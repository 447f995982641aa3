#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs the tests under Mono inside Xvfb with a
# private home (registry, application data, trusted storage). Extra arguments go to xunit.console.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/LicenseManager.Tests -nologo -v q -clp:ErrorsOnly || exit 1
runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)"
tmp="$(mktemp -d)"
export HOME="$tmp" MONO_IOMAP=all LM_TRUSTED_STORAGE="$tmp/storage.txt" LM_TASK_FOLDER="$tmp/tasks"
xvfb-run -a -s "-screen 0 1024x768x24" mono "$runner" tests/LicenseManager.Tests/bin/Debug/net48/LicenseManager.Tests.dll \
  -noshadow -parallel none -noappdomain -xml "$tmp/results.xml" "$@"
code=$?
python3 - "$tmp/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find('assembly')
    print("%s passed, %s failed" % (a.get('passed'), int(a.get('failed')) + int(a.get('errors', 0))))
except Exception as e:
    print("0 passed, 1 failed")
PY
exit $code
