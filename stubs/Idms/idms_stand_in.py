#!/usr/bin/env python3
"""Stand-in for the sign-in service (IDMS) that the free-tool sign-in window opens.

A small local HTTP server on 127.0.0.1 (port from argv[1], default 8095):
  GET /signin   -> 302 to the callback address (query parameter redirect_uri, else
                   http://localhost:<port>/callback) with ?code=<random code>
  GET /callback -> 200 and a short page
Anything else answers 404. Standard library only.
"""
import http.server
import secrets
import sys
import urllib.parse

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8095


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        address = urllib.parse.urlsplit(self.path)
        if address.path == "/signin":
            query = urllib.parse.parse_qs(address.query)
            callback = query.get("redirect_uri", ["http://localhost:%d/callback" % PORT])[0]
            separator = "&" if "?" in callback else "?"
            self.send_response(302)
            self.send_header("Location", callback + separator + "code=" + secrets.token_hex(8))
            self.send_header("Content-Length", "0")
            self.end_headers()
        elif address.path == "/callback":
            body = b"<html><body>Signed in. You can close this window.</body></html>"
            self.send_response(200)
            self.send_header("Content-Type", "text/html")
            self.send_header("Content-Length", str(len(body)))
            self.end_headers()
            self.wfile.write(body)
        else:
            self.send_error(404)


if __name__ == "__main__":
    http.server.HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
