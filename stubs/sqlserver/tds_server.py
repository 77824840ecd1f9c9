#!/usr/bin/env python3
"""Stand-in for SQL Server: speaks enough TDS 7.4 on localhost for System.Data.SqlClient and keeps
the Phonebook database (ZalreLix.DataModel/sql/Phonebook.sql) in SQLite.

RegisterHost runs as that schema defines it; every other statement runs on SQLite after T-SQL's
GETDATE() and DATEADD(minute, n, d) are mapped. The login's SSPI token is accepted unchecked.
Usage: tds_server.py PORT DATABASE_FILE
"""
import re
import socketserver
import sqlite3
import struct
import sys
import threading

NOW = "datetime('now', 'localtime')"
SCHEMA = """
CREATE TABLE IF NOT EXISTS Users (ID INTEGER PRIMARY KEY AUTOINCREMENT, Username TEXT NOT NULL UNIQUE);
CREATE TABLE IF NOT EXISTS Hosts (UserID INTEGER NOT NULL REFERENCES Users (ID), MachineID TEXT NOT NULL,
    DateCreated TEXT NOT NULL, DateModified TEXT, PRIMARY KEY (UserID, MachineID));
"""
REGISTER_HOST = [
    "INSERT INTO Users (Username) SELECT :Username WHERE NOT EXISTS (SELECT 1 FROM Users WHERE Username = :Username)",
    "UPDATE Hosts SET DateModified = %s WHERE UserID = (SELECT ID FROM Users WHERE Username = :Username) AND MachineID = :MachineID" % NOW,
    "INSERT INTO Hosts (UserID, MachineID, DateCreated) SELECT ID, :MachineID, %s FROM Users WHERE Username = :Username AND changes() = 0" % NOW,
]
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
LOCK = threading.Lock()


def us_varchar(s):
    return struct.pack("<H", len(s)) + s.encode("utf-16-le")


def b_varchar(s):
    return bytes([len(s)]) + s.encode("utf-16-le")


def env_change(kind, new, old):
    body = bytes([kind]) + new + old
    return b"\xE3" + struct.pack("<H", len(body)) + body


def done(token, status, curcmd, count):
    return bytes([token]) + struct.pack("<HHQ", status, curcmd, count)


def translate(sql):
    """Maps the T-SQL date functions the program sends onto SQLite's."""
    sql = re.sub(r"DATEADD\(\s*minute\s*,\s*(.+?)\s*,\s*GETDATE\(\)\s*\)", r"datetime('now', 'localtime', (\1) || ' minutes')", sql, flags=re.I)
    return re.sub(r"GETDATE\(\)", NOW, sql, flags=re.I)


def run(db, sql, params):
    """Runs one statement; returns (column names, rows, rows affected)."""
    exec_call = re.match(r"\s*EXEC(?:UTE)?\s+RegisterHost\s+(@\w+)\s*,\s*(@\w+)\s*;?\s*$", sql, re.I)
    with LOCK:
        if exec_call:
            args = {"Username": params[exec_call.group(1)[1:]], "MachineID": params[exec_call.group(2)[1:]]}
            for statement in REGISTER_HOST:
                db.execute(statement, args)
            db.commit()
            return None, [], 1
        cursor = db.execute(translate(sql), params)
        rows = cursor.fetchall()
        db.commit()
        names = [c[0] for c in cursor.description] if cursor.description else None
        return names, rows, cursor.rowcount if names is None else len(rows)


def result_set(names, rows):
    """COLMETADATA and ROW tokens, every column as NVARCHAR."""
    out = b"\x81" + struct.pack("<H", len(names))
    for name in names:
        out += struct.pack("<IH", 0, 0x0001) + b"\xE7" + struct.pack("<H", 8000) + COLLATION + b_varchar(name)
    for row in rows:
        out += b"\xD1"
        for value in row:
            if value is None:
                out += b"\xFF\xFF"
            else:
                data = str(value).encode("utf-16-le")
                out += struct.pack("<H", len(data)) + data
    return out


def error(message):
    body = struct.pack("<iBB", 50000, 1, 16) + us_varchar(message) + b_varchar("stand-in") + b_varchar("") + struct.pack("<i", 1)
    return b"\xAA" + struct.pack("<H", len(body)) + body


class Reader:
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        chunk = self.data[self.pos:self.pos + n]
        self.pos += n
        return chunk

    def unpack(self, fmt):
        return struct.unpack(fmt, self.take(struct.calcsize(fmt)))[0]

    def value(self):
        """One RPC parameter value after its TYPE_INFO."""
        kind = self.unpack("<B")
        if kind == 0xE7:  # NVARCHAR
            self.unpack("<H")
            self.take(5)
            n = self.unpack("<H")
            return None if n == 0xFFFF else self.take(n).decode("utf-16-le")
        if kind == 0x26:  # INTN
            self.take(1)
            n = self.unpack("<B")
            return None if n == 0 else int.from_bytes(self.take(n), "little", signed=True)
        raise ValueError("parameter type 0x%02X is not served by the stand-in" % kind)


def skip_headers(data):
    return struct.unpack("<I", data[:4])[0]


class Handler(socketserver.BaseRequestHandler):
    def read_message(self):
        kind, payload = None, b""
        while True:
            header = self.recv_exact(8)
            if header is None:
                return None, None
            kind, status, length = header[0], header[1], struct.unpack(">H", header[2:4])[0]
            payload += self.recv_exact(length - 8) or b""
            if status & 0x01:
                return kind, payload

    def recv_exact(self, n):
        data = b""
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def send(self, payload, kind=0x04, size=4096):
        packet_id = 1
        for start in range(0, max(len(payload), 1), size - 8):
            part = payload[start:start + size - 8]
            last = start + size - 8 >= len(payload)
            self.request.sendall(struct.pack(">BBHHBB", kind, 1 if last else 0, len(part) + 8, 0, packet_id % 256, 0) + part)
            packet_id += 1

    def handle(self):
        db = sqlite3.connect(self.server.database, check_same_thread=False)
        try:
            while True:
                kind, payload = self.read_message()
                if kind is None:
                    return
                if kind == 0x12:  # PRELOGIN: version, no encryption, instance, thread id, MARS
                    options = [(0, bytes([15, 0, 0x07, 0xD0, 0, 0])), (1, b"\x02"), (2, b"\x00"), (3, b""), (4, b"\x00")]
                    offset, head, body = 5 * len(options) + 1, b"", b""
                    for token, data in options:
                        head += struct.pack(">BHH", token, offset + len(body), len(data))
                        body += data
                    self.send(head + b"\xFF" + body)
                elif kind == 0x10:  # LOGIN7: accepted without checking the SSPI token
                    ack = b"\x01" + bytes([0x74, 0, 0, 0x04]) + b_varchar("Microsoft SQL Server") + bytes([15, 0, 0, 0])
                    self.send(env_change(1, b_varchar("Phonebook"), b_varchar("master"))
                              + env_change(7, b"\x05" + COLLATION, b"\x00")
                              + env_change(4, b_varchar("4096"), b_varchar("4096"))
                              + b"\xAD" + struct.pack("<H", len(ack)) + ack
                              + done(0xFD, 0, 0, 0))
                elif kind == 0x03:  # RPC: sp_executesql
                    reader = Reader(payload, skip_headers(payload))
                    if reader.unpack("<H") != 0xFFFF:
                        reader.pos -= 2
                        reader.take(2 * reader.unpack("<H"))
                    else:
                        reader.take(2)
                    reader.take(2)
                    values = {}
                    while reader.pos < len(payload):
                        name = reader.take(2 * reader.unpack("<B")).decode("utf-16-le")
                        reader.take(1)
                        values[name or "#%d" % len(values)] = reader.value()
                    unnamed = [v for k, v in values.items() if k.startswith("#")]
                    params = {k[1:]: v for k, v in values.items() if k.startswith("@")}
                    self.send(self.execute(db, unnamed[0], params))
        except (ConnectionError, OSError):
            return
        finally:
            db.close()

    def execute(self, db, sql, params):
        """The answer to one sp_executesql call: its rows or its error, then the procedure's end."""
        try:
            names, rows, count = run(db, sql, params)
            out = (result_set(names, rows) if names else b"") + done(0xFF, 0x0010, 0xC1, count)
        except (sqlite3.Error, KeyError) as e:
            out = error(str(e)) + done(0xFF, 0x0002, 0xC1, 0)
        return out + b"\x79" + struct.pack("<i", 0) + done(0xFE, 0, 0xE0, 0)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    port, path = int(sys.argv[1]), sys.argv[2]
    with sqlite3.connect(path) as conn:
        conn.executescript(SCHEMA)
    server = Server(("localhost", port), Handler)
    server.database = path
    server.serve_forever()
