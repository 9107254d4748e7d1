#!/usr/bin/env python3
"""Stand-in for a RalvoNex host dongle and the e-paper slaves it reaches by radio.

It opens a pty, links it as the port name (COM7) in the working directory, lists itself in
Win32_PnPEntity.txt there for the WMI stand-in, and answers the serial protocol as
shared/PROTOCOL.md reads it from the program. Images that reach it are written as <ID>.pbm
(0xFF00 is its own panel). Stopping it (SIGTERM, SIGINT) pulls it out: the link and the line go.
"""
import argparse
import os
import signal
import threading
import time
import tty

DEVICE_LIST = 'Win32_PnPEntity.txt'
SPACING = 0.3  # seconds between the frames of a radio cycle


def frame(addr, cmd, payload=b''):
    data = bytes([0xAA, 6 + len(payload), addr & 0xFF, addr >> 8, cmd]) + bytes(payload)
    xor = 0
    for b in data:
        xor ^= b
    return data + bytes([xor])


def slave(text):
    """ID:RSSI_RX:RSSI_TX:battery:temperature, such as 1234:-60:-62:33:25."""
    sid, rx, tx, battery, temp = text.split(':')
    return int(sid, 16), bytes([int(rx) & 0xFF, 0, int(tx) & 0xFF, 0, int(battery), int(temp)])


class Dongle:
    def __init__(self, args):
        self.args = args
        self.slaves = dict(args.slave or [slave('1234:-60:-62:33:25'), slave('5678:-78:-80:29:24')])
        self.settings = {  # by read command
            0x71: bytes([0x01, 0x00]), 0x73: int(args.id, 16).to_bytes(2, 'little'), 0x75: bytes([11]),
            0x77: bytes([7]), 0x79: b'RalvoNexKey00001', 0x7B: bytes([1]), 0x7C: b'1.0.3'}
        self.polls, self.images, self.frames = [], {}, {}
        self.image_info, self.chunks, self.expected = None, [], 0
        self.debug = False
        self.lock = threading.Lock()

    def send(self, data):
        with self.lock:
            os.write(self.master, data)

    def save(self, sid, source):
        info, data = self.frames[source]
        width, height = info
        with open('%04X.pbm' % sid, 'wb') as f:  # PBM's 1 is black, the panel's 1 is white
            f.write(b'P4\n%d %d\n' % (width, height) + bytes(b ^ 0xFF for b in data))

    def handle(self, addr, cmd, payload):
        if cmd in self.settings:
            self.send(frame(0, cmd, self.settings[cmd]))
        elif 0x70 <= cmd <= 0x7A and cmd % 2 == 0:
            self.settings[cmd + 1] = payload
            self.send(frame(0, cmd, payload))
        elif cmd == 0x11:
            self.polls, self.images = [], {}
            self.send(frame(0, 0x11))
        elif cmd == 0x30:
            self.polls.append(addr)
        elif cmd == 0x10:
            sid = payload[0] | payload[1] << 8
            self.image_info = (payload[4] | payload[5] << 8, payload[6] | payload[7] << 8)
            self.expected, self.chunks = addr, []
            self.send(frame(sid, 0x10))
        elif cmd == 0x40:
            self.chunks.append(payload)
            if len(self.chunks) == self.expected:
                self.frames[addr] = (self.image_info, b''.join(self.chunks))
                self.images[addr] = addr
                if addr != 0xFF00:
                    self.save(addr, addr)
                self.send(frame(addr, 0x40))
        elif cmd == 0x12:
            copy_id = payload[4] | payload[5] << 8
            self.images[addr] = copy_id
            if copy_id in self.frames:
                self.save(addr, copy_id)
        elif cmd == 0x31:
            threading.Thread(target=self.cycle, daemon=True).start()
        elif cmd == 0x41:
            if 0xFF00 in self.frames:
                self.save(0xFF00, 0xFF00)
            self.send(frame(0, 0x41))
        elif cmd == 0x50:
            self.debug = payload[:1] == b'\x01'
            self.send(frame(0, 0x50, payload))

    def cycle(self):
        """One radio cycle: every simulated slave answers, then ALPS_OFF."""
        out = []
        for sid, health in self.slaves.items():
            if sid in self.polls:
                out += [frame(sid, 0x55)] * self.debug + [frame(sid, 0x66, health)]
            elif sid in self.images:
                out += [frame(sid, 0x52), frame(sid, 0x53)] * self.debug + [frame(sid, 0x60, health)]
            else:
                out += [frame(sid, 0x56)] * self.debug + [frame(sid, 0x67, health)]
        for data in out + [frame(0, 0x32)]:
            time.sleep(SPACING)
            self.send(data)

    def run(self):
        args = self.args
        self.master, slave_fd = os.openpty()
        tty.setraw(slave_fd)  # kept open, so the program may close and reopen the port
        line = 'USB\\VID_%s&PID_%s\\RNX%s\tMSP430 Application UART (%s)\n' % (args.vid, args.pid, args.port, args.port)
        if os.path.lexists(args.port):
            os.remove(args.port)
        os.symlink(os.ttyname(slave_fd), args.port)
        with open(DEVICE_LIST, 'a') as f:
            f.write(line)
        buf = b''
        try:
            while True:
                buf += os.read(self.master, 4096)
                while buf:
                    if buf[0] != 0xAA:
                        buf = buf[1:]
                        continue
                    if len(buf) < 6 or len(buf) < buf[1]:
                        break
                    data, xor = buf[:buf[1]], 0
                    for b in data:
                        xor ^= b
                    if buf[1] < 6 or xor != 0:
                        buf = buf[1:]
                        continue
                    buf = buf[len(data):]
                    if not args.silent:
                        self.handle(data[2] | data[3] << 8, data[4], data[5:-1])
        finally:
            os.remove(args.port)
            with open(DEVICE_LIST) as f:
                lines = [l for l in f if l != line]
            with open(DEVICE_LIST, 'w') as f:
                f.writelines(lines)


def stop(signum, stack):
    raise SystemExit(0)


if __name__ == '__main__':
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument('--port', default='COM7', help='port name, linked in the working directory')
    parser.add_argument('--vid', default='0451')
    parser.add_argument('--pid', default='F430')
    parser.add_argument('--id', default='0', help='its own ID in hex: 0 is a host, any other a slave dongle')
    parser.add_argument('--silent', action='store_true', help='answer nothing')
    parser.add_argument('--slave', type=slave, action='append',
                        help='a simulated slave ID:RSSI_RX:RSSI_TX:battery:temperature '
                             '(default 1234:-60:-62:33:25 and 5678:-78:-80:29:24)')
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    Dongle(parser.parse_args()).run()
