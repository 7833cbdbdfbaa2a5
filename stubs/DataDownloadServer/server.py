#!/usr/bin/env python3
"""Stand-in for the data download server, which cannot be reached here.

Serves the bar files of one folder, in the program's own data file format (SYMBOLPERIOD.csv, one bar
a line: date, time, open, high, low, close, volume, tab-separated), the way the data download client
(DataDownloadManager) reads them:

  GET /?symbols=EURUSD;GBPUSD  ->  JSON records [{"Symbol", "Period", "Url"}] of the files held
  GET /data/EURUSD60           ->  the bars of EURUSD60.csv as light bars (Int32 count, then per
                                   bar Int32 time in minutes since 2000-01-01, Int32 open, high,
                                   low, close, Single volume), LZMA packed (5 property bytes,
                                   Int64 length -1, data ending with an end marker)

Prices are scaled by 1000 for JPY pairs and symbols other than six letters, else by 100000, as
the client reads prices of 3 and 5 digit instruments.

Usage: python3 server.py FOLDER [PORT]   (port 0 or none: a free port; the URL is printed)
"""
import datetime
import json
import lzma
import os
import re
import struct
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse

PERIODS = (1, 5, 15, 30, 60, 240, 1440, 10080, 43200)
EPOCH = datetime.datetime(2000, 1, 1)


def held_files(folder):
    for name in sorted(os.listdir(folder)):
        m = re.match(r"^(.+?)(\d+)\.csv$", name)
        if m and int(m.group(2)) in PERIODS:
            yield m.group(1), int(m.group(2)), name


def light_bars(path, symbol):
    scale = 1000 if "JPY" in symbol or not re.match(r"^[A-Z]{6}$", symbol) else 100000
    bars = []
    with open(path) as f:
        for line in f:
            fields = re.split(r"[\t;,]", line.strip())
            if len(fields) < 7:
                continue
            time = datetime.datetime.strptime(fields[0] + " " + fields[1], "%Y-%m-%d %H:%M")
            minutes = int((time - EPOCH).total_seconds() // 60)
            prices = [int(round(float(p) * scale)) for p in fields[2:6]]
            bars.append(struct.pack("<5if", minutes, *prices, float(fields[6])))
    raw = struct.pack("<i", len(bars)) + b"".join(bars)
    return lzma.compress(raw, format=lzma.FORMAT_ALONE)


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        folder = self.server.folder
        if url.path.startswith("/data/"):
            name = url.path[len("/data/"):] + ".csv"
            match = [f for f in held_files(folder) if f[2] == name]
            if not match:
                return self.send_error(404)
            self.answer(light_bars(os.path.join(folder, name), match[0][0]), "application/octet-stream")
            return
        symbols = ";".join(parse_qs(url.query).get("symbols", [""])).split(";")
        host = "http://" + self.headers["Host"]
        records = [{"Symbol": s, "Period": p, "Url": "%s/data/%s%d" % (host, s, p)}
                   for s, p, _ in held_files(folder) if s in symbols]
        self.answer(json.dumps(records).encode(), "application/json")

    def answer(self, body, content_type):
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


def main():
    server = HTTPServer(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 0), Handler)
    server.folder = sys.argv[1]
    print("http://127.0.0.1:%d" % server.server_port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
