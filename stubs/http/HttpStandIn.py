#!/usr/bin/env python3
"""Stand-in for the web servers the code names but that are not on this machine: the update
server (version file), the wiki and forum feed servers of the start page, URL input files and
PostToURL targets.

Serves the files of FOLDER on GET and answers a POST with the body it received. Bound to
127.0.0.1 only. Usage: HttpStandIn.py FOLDER [PORT]; without PORT (or with 0) it takes a free
port. It prints the port on the first line of its output and serves until it is killed.
"""
import functools
import http.server
import sys


class Handler(http.server.SimpleHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 0
    handler = functools.partial(Handler, directory=sys.argv[1])
    server = http.server.ThreadingHTTPServer(("127.0.0.1", port), handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
