#!/usr/bin/env bash
# Starts the trial program newTest: sets up the PDF printer, starts the SQL Server stand-in when
# nothing answers on port 1433, then runs newTest.exe under Mono (under xvfb-run without a display).
set -e
cd "$(dirname "$0")"
[ -f newTest/bin/Debug/net48/newTest.exe ] || dotnet build TelnoroReportPrint.sln
bash .ci/printer
if ! (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; then
	dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll > /dev/null &
	trap "kill $!" EXIT
	until (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; do sleep 0.2; done
fi
if [ -z "${DISPLAY:-}" ]; then
	xvfb-run -a mono newTest/bin/Debug/net48/newTest.exe
else
	mono newTest/bin/Debug/net48/newTest.exe
fi
