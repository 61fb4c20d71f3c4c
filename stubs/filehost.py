#!/usr/bin/env python3
# Stand-in for the file host that LinkCheck and Transfer call, reached as their HTTP proxy.
# Serves FOLDER/<id>/<name>: the check API, the link page, the countdown page and the file.
# Usage: filehost.py PORT FOLDER [COUNTDOWN]
import hashlib, os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

folder = sys.argv[2]
countdown = int(sys.argv[3]) if len(sys.argv) > 3 else 0


class Handler(BaseHTTPRequestHandler):
    def send(self, body, type="text/html"):
        self.send_response(200)
        self.send_header("Content-Type", type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def path_of(self, id, name):
        return os.path.join(folder, id, name)

    def check(self, query):
        # One line per file: id,name,size,server id,status,short host,MD5.
        ids = query.get("files", [""])[0].split(",")
        names = query.get("filenames", [""])[0].split(",")
        if ids == [""]:
            return b"ERROR: No files given.\n"
        lines = ""
        for id, name in zip(ids, names):
            if not id:
                continue
            path = self.path_of(id, name)
            if os.path.isfile(path):
                with open(path, "rb") as f:
                    md5 = hashlib.md5(f.read()).hexdigest().upper()
                lines += "%s,%s,%d,1,1,l1,%s\n" % (id, name, os.path.getsize(path), md5)
            else:
                lines += "%s,%s,0,0,0,,\n" % (id, name)
        return lines.encode()

    def do_GET(self):
        url = urlsplit(self.path)
        if "sub=checkfiles_v1" in url.query:
            return self.send(self.check(parse_qs(url.query)), "text/plain")
        parts = unquote(url.path).split("/")
        path = self.path_of(parts[2], parts[3])
        if not os.path.isfile(path):
            return self.send_error(404)
        if url.hostname.startswith("rs"):
            with open(path, "rb") as f:
                return self.send(f.read(), "application/octet-stream")
        self.send(('<form action="http://rs1.%s%s" method="post">' % (url.hostname, url.path)).encode())

    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length", 0)))
        self.send(('<a href="%s">file</a><script>var c=%d;</script>' % (self.path, countdown)).encode())


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
