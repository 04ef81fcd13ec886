"""Stand-in for the update server: serves a folder over HTTP on 127.0.0.1.

Run:  python3 stubs/update_server.py [--port 8080] [--root stubs/server] [--rate BYTES_PER_SECOND]
Works as a plain server (GET /path) and as the client's http proxy (GET http://host/path).
--rate slows the body down so a running download can be suspended by hand.
"""
import argparse
import os
import posixpath
import re
import sys
import time
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

CHUNK = 1024


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    root = "."
    rate = 0

    def log_request(self, code="-", size="-"):
        headers = getattr(self, "headers", None)
        rng = headers.get("Range") if headers else None
        self.log_message('"%s" %s %s Range: %s', self.requestline, int(code) if isinstance(code, int) else code,
                         size, rng or "-")

    def resolve(self):
        path = urllib.parse.urlsplit(self.path).path  # works for "/p" and "http://host/p"
        path = posixpath.normpath(urllib.parse.unquote(path))
        full = os.path.realpath(os.path.join(self.root, path.lstrip("/")))
        if full != self.root and not full.startswith(self.root + os.sep):
            return None
        return full if os.path.isfile(full) else None

    def send_empty(self, code, extra=()):
        self.send_response(code)
        for name, value in extra:
            self.send_header(name, value)
        self.send_header("Content-Length", "0")
        self.end_headers()

    def do_GET(self):
        full = self.resolve()
        if full is None:
            return self.send_empty(404)
        total = os.path.getsize(full)
        start, code = 0, 200
        m = re.fullmatch(r"\s*bytes=(\d+)-\s*", self.headers.get("Range", ""))
        if m:
            start = int(m.group(1))
            if start >= total:
                return self.send_empty(416, [("Content-Range", "bytes */%d" % total)])
            code = 206
        length = total - start
        self.send_response(code)
        ctype = "application/xml" if full.lower().endswith(".xml") else "application/octet-stream"
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(length))
        self.send_header("Accept-Ranges", "bytes")
        if code == 206:
            self.send_header("Content-Range", "bytes %d-%d/%d" % (start, total - 1, total))
        self.end_headers()
        try:
            with open(full, "rb") as f:
                f.seek(start)
                while length > 0:
                    data = f.read(min(CHUNK, length))
                    if not data:
                        break
                    self.wfile.write(data)
                    self.wfile.flush()
                    length -= len(data)
                    if self.rate:
                        time.sleep(len(data) / self.rate)
        except (BrokenPipeError, ConnectionResetError):
            self.log_message("client disconnected during body")
            self.close_connection = True


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument("--port", type=int, default=8080)
    ap.add_argument("--root", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "server"))
    ap.add_argument("--rate", type=int, default=0, help="bytes per second (0 = unlimited)")
    args = ap.parse_args()
    Handler.root = os.path.realpath(args.root)
    Handler.rate = max(args.rate, 0)
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    print("serving %s on http://127.0.0.1:%d/ (rate %s)" % (Handler.root, args.port, args.rate or "unlimited"),
          file=sys.stderr)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    server.server_close()


if __name__ == "__main__":
    main()
