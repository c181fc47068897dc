#!/bin/sh
# Runs the program against the device stand-in (DeviceStandIn/) inside a fresh network namespace
# that has only the loopback interface, so that nothing can send a datagram off this machine.
# The stand-in plays the devices listed in DeviceStandIn.txt beside it, on 127.0.0.x; the
# program's settings file (SelvoNix.xml beside it) points the detector at those addresses.
# BIN names the build folder (default: bin at the root of the checkout).
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
BIN=${BIN:-$HERE/../bin}
cd "$BIN"
if ! grep -q DetectionAddresses SelvoNix.xml 2>/dev/null; then
    cp "$HERE/DeviceStandIn/SelvoNix.xml" SelvoNix.xml
fi
exec unshare -n sh -c 'ip link set lo up
mono DeviceStandIn.exe &
STANDIN=$!
trap "kill $STANDIN" EXIT INT TERM
sleep 1
MONO_IOMAP=all xvfb-run -a mono SelvoNix.exe "$@"' run-with-stand-in "$@"
