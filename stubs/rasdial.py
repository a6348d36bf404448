# Stand-in for the operating system's dial-up (remote access) service: rasdial ENTRY /PHONEBOOK:FILE | ENTRY /DISCONNECT.
import configparser, os, sys

args = sys.argv[1:]
if len(args) < 2:
	print('Usage: rasdial ENTRY /PHONEBOOK:FILE | rasdial ENTRY /DISCONNECT')
	sys.exit(87)
entry, opt = args[0], args[1]
if opt.upper() == '/DISCONNECT':
	print('Disconnected %s.\nCommand completed successfully.' % entry)
	sys.exit(0)
if not opt.upper().startswith('/PHONEBOOK:'):
	print('Remote Access error 87 - The parameter is incorrect.')
	sys.exit(87)
pbk = configparser.ConfigParser(interpolation=None)
if not pbk.read(opt[len('/PHONEBOOK:'):]) or not pbk.has_section(entry):
	print('Remote Access error 623 - The system could not find the phone book entry for this connection.')
	sys.exit(623 % 256)
print('Connecting to %s...' % entry)
port = pbk.get(entry, 'Port', fallback='')
try:
	os.close(os.open(port, os.O_RDWR | os.O_NOCTTY))
except OSError as e:
	print('Remote Access error 633 - The modem (or other connecting device) is already in use or is not configured properly. (%s: %s)' % (port, e.strerror))
	sys.exit(633 % 256)
print('Connected to %s over %s.\nAddress: %s\nCommand completed successfully.' % (entry, port, pbk.get(entry, 'IpAddress', fallback='')))
