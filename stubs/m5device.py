# Stand-in for the M5 device: its TCP command protocol, function table, display and SD card.
import argparse, base64, csv, os, re, socket, socketserver, tempfile, threading

HERE = os.path.dirname(os.path.abspath(__file__))
ACODES = {'1111': 1, '2222': 2, '3333': 3}
NUM = re.compile(r'^(-?\d+(?:\.\d+)?)\.\.(-?\d+(?:\.\d+)?)$')


def valid(rng, v):
	m = NUM.match(rng)
	if rng == '-':
		return False
	if m:
		try:
			return float(m.group(1)) <= float(v) <= float(m.group(2))
		except ValueError:
			return False
	if '/' in rng:
		return v in rng.split('/')
	return len(v) == len(rng) and all(c.isdigit() if r.isalpha() else c == r for r, c in zip(rng, v))


class Device:
	def __init__(self, data, sd, state_dir):
		with open(data, newline='', encoding='utf-8') as f:
			self.funcs = list(csv.DictReader(f, delimiter=';'))
		self.by_code = {r['Code']: r for r in self.funcs}
		self.menus = []
		for r in self.funcs:
			if r['Menu'] not in [m[0] for m in self.menus]:
				self.menus.append((r['Menu'], r['MenuName']))
		self.sd, self.state_dir = os.path.realpath(sd), state_dir
		self.lock = threading.RLock()
		self.sessions = set()
		self.boot_mode, self.resets = False, 0
		self.home()

	def home(self):
		self.view, self.menu_i, self.func_i, self.edit, self.msg = 'home', 0, 0, '', ''

	def reset(self):
		with self.lock:
			self.boot_mode = False
			self.home()
			self.resets += 1
		print('m5device: reset %d, back to normal mode' % self.resets, flush=True)

	def menu_funcs(self):
		return [r for r in self.funcs if r['Menu'] == self.menus[self.menu_i][0]]

	def screen(self):
		v = lambda c: self.by_code[c]['Value'] if c in self.by_code else ''
		if self.view == 'home':
			body = ['M5 ' + v('MODSV'), 'SN ' + v('SRNUM'), v('DTIME'), 'ENTER: MENU']
		elif self.view == 'func':
			f = self.menu_funcs()[self.func_i]
			body = [f['MenuName'].upper(), f['DisplayName'], '< ' + f['Value'] + ' >', f['Range']]
		else:
			items, i = ([m[1] for m in self.menus], self.menu_i) if self.view == 'menus' else \
				([f['DisplayName'] for f in self.menu_funcs()], self.func_i)
			top = max(0, min(i - 1, len(items) - 3))
			body = ['MENU' if self.view == 'menus' else self.menus[self.menu_i][1].upper()]
			body += [('>' if k == i else ' ') + items[k] for k in range(top, min(top + 3, len(items)))]
			body += [''] * (4 - len(body))
		return body + [self.msg or self.edit + '_']

	def key(self, n):
		self.msg = ''
		if self.view == 'func':
			f = self.menu_funcs()[self.func_i]
		if n in (1, 4) and self.view in ('menus', 'funcs'):
			d = 1 if n == 4 else -1
			if self.view == 'menus':
				self.menu_i = max(0, min(len(self.menus) - 1, self.menu_i + d))
			else:
				self.func_i = max(0, min(len(self.menu_funcs()) - 1, self.func_i + d))
		elif n in (2, 5) and self.view == 'func':
			self.step(f, 1 if n == 2 else -1)
		elif n == 3:
			if self.view == 'func' and self.edit:
				if valid(f['Range'], self.edit):
					f['Value'], self.msg = self.edit, 'SAVED'
				else:
					self.msg = 'VALUE NOT VALID'
				self.edit = ''
			elif self.view != 'func':
				self.view, self.func_i = {'home': ('menus', 0), 'menus': ('funcs', 0), 'funcs': ('func', self.func_i)}[self.view]
		elif n == 6:
			if self.edit:
				self.edit = ''
			else:
				self.view = {'home': 'home', 'menus': 'home', 'funcs': 'menus', 'func': 'funcs'}[self.view]
		elif n == 7:
			self.edit = self.edit[:-1]

	def step(self, f, d):
		rng, v = f['Range'], f['Value']
		m = NUM.match(rng)
		if m:
			dec = len(v.split('.')[1]) if '.' in v else 0
			x = min(float(m.group(2)), max(float(m.group(1)), float(v) + d * 10 ** -dec))
			f['Value'] = '%.*f' % (dec, x)
		elif '/' in rng:
			opts = rng.split('/')
			f['Value'] = opts[((opts.index(v) + d) if v in opts else 0) % len(opts)]

	def command(self, s, c):
		if c == 'FLST?':
			return '|'.join(','.join(r[k] for k in ('Function', 'Menu', 'MenuName', 'DisplayName', 'Code',
				'Description', 'Help', 'Level')) for r in self.funcs)
		if c == 'DISP?':
			return '|'.join(self.screen())
		code, eq, arg = c.partition('=')
		code = code.strip().upper()
		if eq and code == 'ACODE':
			s.level = ACODES.get(arg.strip(), 0)
			return 'OK' if s.level else '105:MCPI ACCESS CODE NOT VALID'
		if eq and code == 'KEY' and arg.strip() in [str(i) for i in range(1, 12)]:
			self.key(int(arg))
			return 'OK'
		if eq and code == 'CHR' and len(arg) == 1:
			self.edit, self.msg = self.edit + arg, ''
			return 'OK'
		if eq and code == 'FGET':
			p = os.path.realpath(os.path.join(self.sd, arg.strip().replace('\\', '/').lstrip('/')))
			if os.path.commonpath([p, self.sd]) != self.sd or not os.path.isfile(p):
				return '106:FILE NOT FOUND'
			with open(p, 'rb') as f:
				return base64.b64encode(f.read()).decode()
		if code == 'LTERM' and not eq:
			s.closing = True
			print('m5device: LTERM, session closed', flush=True)
			return 'OK'
		if eq and code == 'FWUPD' and arg.strip() == 'LOADER':
			s.boot = True
			return 'OK'
		q = not eq and code.endswith('?')
		f = self.by_code.get(code[:-1] if q else code)
		if not f or not (q or eq):
			return '102:MCPI MNEMONIC CODE NOT VALID'
		if int(f['Level'][1]) > s.level:
			return '104:MCPI ACCESS LEVEL NOT VALID'
		if q:
			return f['Value']
		if arg.strip() == '?':
			return f['Range']
		if not valid(f['Range'], arg.strip()):
			return '103:MCPI VALUE NOT VALID'
		f['Value'] = arg.strip()
		return 'OK'

	def enter_boot(self):
		with self.lock:
			self.boot_mode = True
			for sock in list(self.sessions):
				try:
					sock.shutdown(socket.SHUT_RDWR)
				except OSError:
					pass
		print('m5device: FWUPD=LOADER, boot mode', flush=True)
		if boot and not hasattr(boot, 'start'):
			threading.Thread(target=lambda: (boot.enter_boot(args.boot_tty, self.state_dir), self.reset()), daemon=True).start()


class Session(socketserver.StreamRequestHandler):
	def handle(self):
		self.level, self.closing, self.boot = 0, False, False
		dev.sessions.add(self.request)
		try:
			for line in self.rfile:
				line = line.decode('latin-1').rstrip('\r\n')
				with dev.lock:
					answers = [dev.command(self, p if p.lstrip().upper().startswith('CHR=') else p.strip())
						for p in line.split(';')]
				self.wfile.write((';'.join(answers) + '\r\n').encode('latin-1'))
				if self.boot:
					dev.enter_boot()
				if self.closing or self.boot:
					break
		except OSError:
			pass
		finally:
			dev.sessions.discard(self.request)


class Server(socketserver.ThreadingTCPServer):
	allow_reuse_address = daemon_threads = True

	def verify_request(self, request, addr):
		return not dev.boot_mode


if __name__ == '__main__':
	ap = argparse.ArgumentParser()
	ap.add_argument('--port', type=int, required=True)
	ap.add_argument('--data', default=os.path.join(HERE, 'm5device.csv'))
	ap.add_argument('--sd', default=os.path.join(HERE, 'sdcard'))
	ap.add_argument('--boot-tty')
	ap.add_argument('--state')
	args = ap.parse_args()
	dev = Device(args.data, args.sd, args.state or tempfile.mkdtemp(prefix='m5state'))
	os.makedirs(dev.state_dir, exist_ok=True)
	boot = None
	if args.boot_tty:
		import m5boot as boot
		if hasattr(boot, 'start'):
			threading.Thread(target=boot.start, args=(args.boot_tty, dev), daemon=True).start()
	srv = Server(('127.0.0.1', args.port), Session)
	print('m5device: listening on 127.0.0.1:%d' % args.port, flush=True)
	srv.serve_forever()
