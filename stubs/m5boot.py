# Stands in for the device micro's (RX64M) boot mode on its serial port: a socat pseudo-terminal.
# m5device.py calls start(tty, dev) once; frames are answered only while dev.boot_mode is True,
# except the emergency reset request (command 0x52), which calls dev.reset().
# Host frame: SOH(01)/SOD(81), length (2 bytes, command + data), command, data, sum, ETX(03);
# the sum makes length..sum add up to 0. Replies start with SOD; an error replies cmd|0x80 and a code.
# A file "fail_once" in dev.state_dir holding "CMD [CODE]" (hex) fails that command once (default C1).
import os, select, time

TWO_PHASE = {0x38: b'\x00\x00\x00\x00\x06\x00\x00\x00\x01', 0x32: b'\x00\xf4\x24\x00\x00\x7a\x12\x00',
	0x2C: b'\x00', 0x2A: None}
LENGTHS = {0x38: 1, 0x36: 2, 0x32: 9, 0x34: 5, 0x00: 1, 0x2C: 1, 0x12: 2, 0x71: 1, 0x13: 9,
	0x72: 9, 0x73: 2, 0x28: 17, 0x2A: 1, 0x75: 2, 0x52: 1}
FLASH_START = 0xFFC00000


def frame(body):
	b = bytes([len(body) >> 8, len(body) & 0xFF]) + body
	return b'\x81' + b + bytes([-sum(b) & 0xFF, 3])


class Boot:
	def __init__(self, dev):
		self.dev, self.pending, self.prog, self.erased, self.idcode = dev, None, None, False, b'\xff' * 16

	def fail_once(self, cmd):
		p = os.path.join(self.dev.state_dir, 'fail_once')
		if os.path.exists(p):
			v = [int(x, 16) for x in open(p).read().split()]
			if v and v[0] == cmd:
				os.remove(p)
				return v[1] if len(v) > 1 else 0xC1
		return 0

	def answer(self, head, body, tail):
		cmd, data = body[0], body[1:]
		if (sum(body) + sum(head[1:]) + tail[0]) & 0xFF:
			return frame(bytes([cmd | 0x80, 0xC2]))
		if tail[1] != 3 or (head[0] == 1 and LENGTHS.get(cmd) != len(body)):
			return frame(bytes([cmd | 0x80, 0xC1]))
		if cmd == 0x52:
			self.__init__(self.dev)
			self.dev.reset()
			return frame(b'\x52')
		if not self.dev.boot_mode:
			return b''
		code = self.fail_once(cmd)
		if code:
			return frame(bytes([cmd | 0x80, code]))
		if head[0] == 0x81:
			return self.data(cmd, data)
		err = self.command(cmd, data)
		if err:
			return frame(bytes([cmd | 0x80, err]))
		if cmd in TWO_PHASE:
			self.pending = cmd
		return frame(bytes([cmd]))

	def data(self, cmd, data):
		if cmd == self.pending and not data:
			self.pending = None
			return frame(bytes([cmd]) + (TWO_PHASE[cmd] if TWO_PHASE[cmd] is not None else self.idcode))
		if cmd != 0x13 or self.prog is None:
			return frame(bytes([cmd | 0x80, 0xC3]))
		img, size = self.prog
		if len(img) + len(data) > size:
			return frame(bytes([0x93, 0xD0]))
		img += data
		if len(img) == size:
			with open(os.path.join(self.dev.state_dir, 'flash.bin'), 'wb') as f:
				f.write(img)
			self.prog, self.erased = None, False
			print('m5boot: programmed %d bytes' % size, flush=True)
		return frame(b'\x13')

	def command(self, cmd, data):
		n = lambda a, b: int.from_bytes(data[a:b], 'big')
		self.pending = None
		if cmd in (0x36, 0x73) and data[0] > 1:
			return 0xD7
		if cmd == 0x34 and n(0, 4) == 0:
			return 0xD4
		if cmd == 0x12:
			if data[0] not in (0, 16, 32):
				return 0xD0
			if data[0] == 16:
				self.erased = True
				p = os.path.join(self.dev.state_dir, 'flash.bin')
				if os.path.exists(p):
					os.remove(p)
		if cmd == 0x13:
			if n(0, 4) != FLASH_START or n(4, 8) < n(0, 4):
				return 0xD0
			if not self.erased:
				return 0xE2
			self.prog = (bytearray(), n(4, 8) - n(0, 4) + 1)
		if cmd == 0x28:
			self.idcode = data
		if cmd == 0x75:
			self.dev.boot_mode = False
			print('m5boot: sequence complete, leaving boot mode', flush=True)
		return 0


def serve(fd, boot):
	def rd(n):
		b = b''
		while len(b) < n:
			if not select.select([fd], [], [], 1.0)[0]:
				return None
			b += os.read(fd, n - len(b))
		return b
	while True:
		c = os.read(fd, 1)
		if not c:
			raise OSError('eof')
		if c[0] in (0x00, 0x55) and boot.dev.boot_mode:
			os.write(fd, b'\x00' if c[0] == 0 else b'\xc3')
		elif c[0] in (0x01, 0x81):
			ln = rd(2)
			rest = ln and rd(ln[0] * 256 + ln[1] + 2)
			if rest and ln[0] * 256 + ln[1] > 0:
				os.write(fd, boot.answer(c + ln, rest[:-2], rest[-2:]))


def start(tty, dev):
	boot = Boot(dev)
	while True:
		try:
			fd = os.open(tty, os.O_RDWR | os.O_NOCTTY)
			try:
				serve(fd, boot)
			finally:
				os.close(fd)
		except OSError:
			time.sleep(0.5)
