#!/usr/bin/env python3
"""Stand-in for the online strategy and indicator repositories, which cannot be reached here.

Lists the strategy files (*.xml) and indicator files (*.cs, with an optional *.mqh of the same name
for expert advisors) of one folder, the way the repository pages read them, and serves each file:

  GET /repository/strategyXML/getList   ->  <strategies> of <strategy> records: id, title,
                                            description, symbol, period (minutes), authorId,
                                            authorName, sha1, slug, created, updated (Unix
                                            seconds), votes, comments, views, downloads, fileUrl
  GET /repository/indicatorXML/getList  ->  <indicators> of <indicator> records: title,
                                            description, authorName, created, votes, comments,
                                            views, downloads, fileName, fileUrl, mqhFileUrl
  GET /files/NAME                       ->  the file NAME of the folder

Everything is read from the files: the strategy's name, description, symbol and period from its
XML, an indicator's name from its IndicatorName assignment and its description from the comment
lines it starts with, the author from the file's owner, the dates from its modification time.
Downloads count the files served since the start; there are no votes, comments or views.

Usage: python3 server.py FOLDER [PORT]   (port 0 or none: a free port; the URL is printed)
"""
import hashlib
import os
import pwd
import re
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import quote, unquote, urlparse

def file_facts(path):
    info = os.stat(path)
    with open(path, "rb") as f:
        sha1 = hashlib.sha1(f.read()).hexdigest()
    try:
        author = pwd.getpwuid(info.st_uid).pw_name
    except KeyError:
        author = str(info.st_uid)
    return {"authorId": info.st_uid, "authorName": author, "sha1": sha1, "created": int(info.st_mtime),
            "updated": int(info.st_mtime)}


def strategy_records(folder, host, downloads):
    records = []
    for name in sorted(n for n in os.listdir(folder) if n.lower().endswith(".xml")):
        path = os.path.join(folder, name)
        root = ET.parse(path).getroot()
        if root.tag != "strategy":
            continue
        facts = file_facts(path)
        records.append([("id", len(records) + 1),
                        ("title", root.findtext("strategyName", os.path.splitext(name)[0])),
                        ("description", root.findtext("description", "")),
                        ("symbol", root.findtext("instrumentSymbol", "")),
                        ("period", root.findtext("instrumentPeriod", "60")),
                        ("authorId", facts["authorId"]), ("authorName", facts["authorName"]),
                        ("sha1", facts["sha1"]),
                        ("slug", re.sub(r"[^a-z0-9]+", "-", os.path.splitext(name)[0].lower()).strip("-")),
                        ("created", facts["created"]), ("updated", facts["updated"]),
                        ("votes", 0), ("comments", 0), ("views", 0), ("downloads", downloads.get(name, 0)),
                        ("fileUrl", "%s/files/%s" % (host, quote(name)))])
    return "strategies", "strategy", records


def indicator_records(folder, host, downloads):
    records = []
    for name in sorted(n for n in os.listdir(folder) if n.endswith(".cs")):
        path = os.path.join(folder, name)
        with open(path, encoding="utf-8") as f:
            source = f.read()
        title = re.search(r'IndicatorName\s*=\s*"([^"]*)"', source)
        comments = re.match(r"\s*((?://[^\n]*\n\s*)+)", source)
        description = " ".join(line.strip().lstrip("/").strip()
                               for line in comments.group(1).splitlines()) if comments else ""
        mqh = os.path.splitext(name)[0] + ".mqh"
        facts = file_facts(path)
        records.append([("title", title.group(1) if title else os.path.splitext(name)[0]),
                        ("description", description.strip()), ("authorName", facts["authorName"]),
                        ("created", facts["created"]), ("votes", 0), ("comments", 0), ("views", 0),
                        ("downloads", downloads.get(name, 0)), ("fileName", name),
                        ("fileUrl", "%s/files/%s" % (host, quote(name))),
                        ("mqhFileUrl", "%s/files/%s" % (host, quote(mqh))
                         if os.path.isfile(os.path.join(folder, mqh)) else "")])
    return "indicators", "indicator", records


def index_xml(kind, tag, records):
    root = ET.Element(kind)
    for record in records:
        element = ET.SubElement(root, tag)
        for field, value in record:
            ET.SubElement(element, field).text = str(value)
    return ET.tostring(root, encoding="utf-8", xml_declaration=True)


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        path = urlparse(self.path).path
        folder = self.server.folder
        host = "http://" + self.headers["Host"]
        if path == "/repository/strategyXML/getList":
            return self.answer(index_xml(*strategy_records(folder, host, self.server.downloads)), "text/xml")
        if path == "/repository/indicatorXML/getList":
            return self.answer(index_xml(*indicator_records(folder, host, self.server.downloads)), "text/xml")
        name = unquote(path[len("/files/"):]) if path.startswith("/files/") else ""
        if not name or os.path.basename(name) != name or not os.path.isfile(os.path.join(folder, name)):
            return self.send_error(404)
        with open(os.path.join(folder, name), "rb") as f:
            body = f.read()
        self.server.downloads[name] = self.server.downloads.get(name, 0) + 1
        self.answer(body, "text/plain; charset=utf-8")

    def answer(self, body, content_type):
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


def main():
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 0), Handler)
    server.folder = sys.argv[1]
    server.downloads = {}
    print("http://127.0.0.1:%d" % server.server_port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
