#!/bin/sh
# Runs the program against the device stand-in (DeviceStandIn/) inside a fresh network namespace
# that has only the loopback interface, so that nothing can send a datagram off this machine.
# The stand-in plays two new devices of different types and one old device on 127.0.0.2-4; the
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
mono DeviceStandIn.exe \
    127.0.0.2,0x1521,02-00-00-15-21-01,EKI-1521,1.20,eth=2,com=1 \
    127.0.0.3,0x4571,02-00-00-45-71-01,ADAM-4571,1.20,eth=1,com=1 \
    127.0.0.4,0x4571,02-00-00-45-71-02,ADAM-4571,1.10,old,eth=1,com=1 &
STANDIN=$!
trap "kill $STANDIN" EXIT INT TERM
sleep 1
MONO_IOMAP=all xvfb-run -a mono SelvoNix.exe "$@"' run-with-stand-in "$@"
