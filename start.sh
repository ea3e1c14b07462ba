#!/usr/bin/env bash
# Starts the program with what it needs from stubs/: the database, the IMS stand-in and, in Normal
# run mode, the LED display stand-in; under xvfb-run where there is no display.
#   bash start.sh [Test|Normal] [sim|plc]
# Test (default): no display connected. sim (default): the PLC simulator of TestTool as IPlcTool;
# plc: the production adapter, Com.Sorting.DeviceHander.PlcTool, on the PLCs of xml/OpcUaConfig.xml.
set -euo pipefail
cd "$(dirname "$0")"
export LANG=${LANG:-C.UTF-8}
mode=${1:-Test}
case ${2:-sim} in
  sim) tool="Com.Sorting.TestTool.PlcTool, ComSortingTestTool" ;;
  plc) tool="Com.Sorting.DeviceHander.PlcTool, ComSortingDeviceHander" ;;
esac
bash stubs/setup.sh
dotnet build ComSorting.sln -v q -nologo
out=ComSortingView/bin/Debug/net48
sed -i -E "s#(key=\"RunMode\" value=\")[^\"]*#\1$mode#; s#(key=\"Com.Sorting.Device.IPlcTool, ComSortingDevice\" value=\")[^\"]*#\1$tool#" $out/ComSortingView.exe.config
ims=$(grep -o 'key="ImsUrl" value="[^"]*"' $out/ComSortingView.exe.config | cut -d'"' -f4)
mono stubs/ImsStub/bin/Debug/net48/ImsStub.exe "$ims" &
pids=$!
if [ "$mode" = Normal ]; then
  mono stubs/LedStub/bin/Debug/net48/LedStub.exe &
  pids="$pids $!"
fi
trap "kill $pids" EXIT
cd $out
if [ -n "${DISPLAY:-}" ]; then mono ComSortingView.exe; else xvfb-run -a mono ComSortingView.exe; fi
