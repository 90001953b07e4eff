#!/usr/bin/env python3
# Stand-in for the Galvovia licence server (stub, not the real service).
# It listens on 127.0.0.1 (port from argv[1], default 8931, as App.config's
# "licence_server" setting says) and refuses every licence request with
# HTTP 403 and the reason "licence refused". It makes no key and grants nothing.
#   python3 stubs/licence_server.py [port]
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Refuse(BaseHTTPRequestHandler):
    def _refuse(self):
        length = int(self.headers.get("Content-Length") or 0)
        if length:
            self.rfile.read(length)
        body = json.dumps({"licence": "refused", "reason": "licence refused"}).encode()
        self.send_response(403)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    do_GET = _refuse
    do_POST = _refuse

    def log_message(self, fmt, *args):
        sys.stderr.write("licence stand-in: " + (fmt % args) + "\n")


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8931
    HTTPServer(("127.0.0.1", port), Refuse).serve_forever()
