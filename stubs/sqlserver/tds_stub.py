#!/usr/bin/env python3
"""Stand-in for Microsoft SQL Server, for ADMIN.CHECK_DB on machines without one.

A small TDS 7.4 server on 127.0.0.1 (standard library only). It answers PRELOGIN without
encryption, accepts a LOGIN7 only with the user and password given on its command line (any other
login gets login error 18456), and answers an RPC sp_executesql of
"SELECT COUNT(*) FROM sys.databases WHERE name = @p" by looking @p up in the --db names given on
its command line (a name not in the list gives 0). Any other statement gets an error.

    python3 stubs/sqlserver/tds_stub.py 14330 --user sa --password haslo --db BAZA_DANYCH
"""
import argparse
import re
import socketserver
import struct

PRELOGIN, LOGIN7, RPC, REPLY = 0x12, 0x10, 0x03, 0x04
ENCRYPT_NOT_SUP = 2
COUNT_QUERY = re.compile(r"^\s*SELECT\s+COUNT\(\*\)\s+FROM\s+sys\.databases\s+WHERE\s+name\s*=\s*(@\w+)\s*;?\s*$",
                         re.IGNORECASE)


def b_varchar(text):
    data = text.encode("utf-16-le")
    return bytes([len(text)]) + data


def us_varchar(text):
    return struct.pack("<H", len(text)) + text.encode("utf-16-le")


def env_change(kind, new, old=b"\x00"):
    body = bytes([kind]) + new + old
    return b"\xe3" + struct.pack("<H", len(body)) + body


def done(token, status, command, rows):
    return bytes([token]) + struct.pack("<HHQ", status, command, rows)


def error(number, state, severity, message, server):
    body = struct.pack("<iBB", number, state, severity) + us_varchar(message) + b_varchar(server) \
        + b_varchar("") + struct.pack("<i", 1)
    return b"\xaa" + struct.pack("<H", len(body)) + body


def prelogin_reply():
    options = [(0x00, bytes([15, 0, 0x07, 0xd0, 0, 0])), (0x01, bytes([ENCRYPT_NOT_SUP])),
               (0x02, b"\x00"), (0x03, b""), (0x04, b"\x00")]
    offset = len(options) * 5 + 1
    head, data = b"", b""
    for token, value in options:
        head += struct.pack(">BHH", token, offset + len(data), len(value))
        data += value
    return head + b"\xff" + data


def login_fields(payload):
    """User, password and database from a LOGIN7 message (offsets and lengths at 36..71)."""
    def field(at):
        offset, length = struct.unpack_from("<HH", payload, at)
        return payload[offset:offset + 2 * length]

    user = field(40).decode("utf-16-le")
    hidden = field(44)
    password = bytes((((b ^ 0xA5) << 4) & 0xF0) | ((b ^ 0xA5) >> 4) for b in hidden).decode("utf-16-le")
    database = field(68).decode("utf-16-le")
    return user, password, database


def read_value(data, pos):
    """One RPC parameter value of TYPE_INFO at pos: returns (value, next position)."""
    kind = data[pos]
    pos += 1
    if kind in (0xE7, 0xEF, 0xA7, 0xAF):  # NVARCHAR, NCHAR, VARCHAR, CHAR
        maxlen, = struct.unpack_from("<H", data, pos)
        pos += 2 + 5  # max length, collation
        wide = kind in (0xE7, 0xEF)
        if maxlen == 0xFFFF:  # PLP: total length, then chunks up to a zero chunk
            total, = struct.unpack_from("<Q", data, pos)
            pos += 8
            raw = b""
            if total != 0xFFFFFFFFFFFFFFFF:
                while True:
                    size, = struct.unpack_from("<I", data, pos)
                    pos += 4
                    if size == 0:
                        break
                    raw += data[pos:pos + size]
                    pos += size
                return raw.decode("utf-16-le" if wide else "latin-1"), pos
            return None, pos
        size, = struct.unpack_from("<H", data, pos)
        pos += 2
        if size == 0xFFFF:
            return None, pos
        raw = data[pos:pos + size]
        return raw.decode("utf-16-le" if wide else "latin-1"), pos + size
    if kind == 0x26:  # INTN
        pos += 1
        size = data[pos]
        return int.from_bytes(data[pos + 1:pos + 1 + size], "little", signed=True) if size else None, pos + 1 + size
    raise ValueError("parameter type 0x%02x not supported" % kind)


def rpc_parameters(payload):
    """Procedure id or name and the (name, value) list of an RPC request."""
    pos, = struct.unpack_from("<I", payload, 0)  # ALL_HEADERS total length
    length, = struct.unpack_from("<H", payload, pos)
    pos += 2
    if length == 0xFFFF:
        procedure, = struct.unpack_from("<H", payload, pos)
        pos += 2
    else:
        procedure = payload[pos:pos + 2 * length].decode("utf-16-le")
        pos += 2 * length
    pos += 2  # option flags
    parameters = []
    while pos < len(payload):
        size = payload[pos]
        name = payload[pos + 1:pos + 1 + 2 * size].decode("utf-16-le")
        pos += 1 + 2 * size + 1  # name, status flags
        value, pos = read_value(payload, pos)
        parameters.append((name, value))
    return procedure, parameters


class TdsHandler(socketserver.BaseRequestHandler):
    def read_message(self):
        kind, payload = None, b""
        while True:
            head = self.read_exact(8)
            if head is None:
                return None, None
            kind, status, length = struct.unpack(">BBH", head[:4])
            payload += self.read_exact(length - 8) or b""
            if status & 0x01:
                return kind, payload

    def read_exact(self, size):
        data = b""
        while len(data) < size:
            part = self.request.recv(size - len(data))
            if not part:
                return None
            data += part
        return data

    def send(self, payload, size=4096):
        chunks = [payload[i:i + size - 8] for i in range(0, len(payload), size - 8)] or [b""]
        for number, chunk in enumerate(chunks, 1):
            status = 0x01 if number == len(chunks) else 0x00
            self.request.sendall(struct.pack(">BBHHBB", REPLY, status, len(chunk) + 8, 0, number % 256, 0) + chunk)

    def handle(self):
        args = self.server.args
        while True:
            kind, payload = self.read_message()
            if kind is None:
                return
            if kind == PRELOGIN:
                self.send(prelogin_reply())
            elif kind == LOGIN7:
                user, password, database = login_fields(payload)
                if user != args.user or password != args.password:
                    self.send(error(18456, 1, 14, "Login failed for user '%s'." % user, "STUB")
                              + done(0xFD, 0x02, 0, 0))
                    return
                database = database or "master"
                ack = struct.pack("<B", 1) + bytes([0x74, 0, 0, 4]) + b_varchar("TDS stub") + bytes([15, 0, 7, 208])
                self.send(env_change(1, b_varchar(database), b_varchar("master"))
                          + env_change(7, b"\x05\x09\x04\xd0\x00\x34", b"\x00")
                          + env_change(4, b_varchar("4096"), b_varchar("4096"))
                          + b"\xad" + struct.pack("<H", len(ack)) + ack
                          + done(0xFD, 0x00, 0, 0))
            elif kind == RPC:
                self.send(self.answer_rpc(payload))
            else:
                self.send(error(2812, 1, 16, "Request type 0x%02x not supported." % kind, "STUB")
                          + done(0xFD, 0x02, 0, 0))

    def answer_rpc(self, payload):
        procedure, parameters = rpc_parameters(payload)
        values = dict(parameters)
        statement = parameters[0][1] if parameters else ""
        match = COUNT_QUERY.match(statement or "")
        if procedure not in (10, "sp_executesql") or not match or match.group(1) not in values:
            return error(2812, 1, 16, "Statement not supported by the stub.", "STUB") + done(0xFE, 0x02, 0, 0)
        count = 1 if values[match.group(1)] in self.server.args.db else 0
        # one nameless nullable INTN(4) column: without the nullable flag the client reads a plain INT
        columns = b"\x81" + struct.pack("<H", 1) + struct.pack("<IH", 0, 0x01) + b"\x26\x04" + b_varchar("")
        row = b"\xd1\x04" + struct.pack("<i", count)
        return columns + row + done(0xFF, 0x10, 0xC1, 1) + b"\x79" + struct.pack("<i", 0) + done(0xFE, 0x00, 0xE0, 0)


def main():
    parser = argparse.ArgumentParser(description="TDS stand-in for SQL Server")
    parser.add_argument("port", type=int)
    parser.add_argument("--user", required=True)
    parser.add_argument("--password", required=True)
    parser.add_argument("--db", action="append", default=[])
    args = parser.parse_args()
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    with socketserver.ThreadingTCPServer(("127.0.0.1", args.port), TdsHandler) as server:
        server.args = args
        print("listening on 127.0.0.1:%d" % args.port, flush=True)
        server.serve_forever()


if __name__ == "__main__":
    main()
