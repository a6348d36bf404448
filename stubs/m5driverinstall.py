#!/usr/bin/env python3
# Stands in for the operating system's driver installer: "m5driverinstall.py /install NAME"
# records the driver as installed in $M5DRIVER_STATE (default: m5drivers.txt in the temp folder).
import os, sys, tempfile

state = os.environ.get('M5DRIVER_STATE', os.path.join(tempfile.gettempdir(), 'm5drivers.txt'))
if len(sys.argv) != 3 or sys.argv[1] != '/install':
	print('usage: m5driverinstall.py /install NAME', file=sys.stderr)
	sys.exit(2)
name = sys.argv[2]
done = open(state).read().split() if os.path.exists(state) else []
if name in done:
	print('Driver %s is already installed and up to date.' % name)
else:
	with open(state, 'a') as f:
		f.write(name + '\n')
	print('Driver package %s added to the driver store and installed.' % name)
