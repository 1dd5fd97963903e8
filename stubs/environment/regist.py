#!/usr/bin/env python3
"""Stand-in for the vendor's environment/regist.php, the server that SYTATIAEnvironment.SendEnvironmentData
posts its form to. It listens on 127.0.0.1, takes the form POST, appends the fields it received as one
JSON line to a file, and answers "OK <number of fields>".

Usage: python3 regist.py PORT RECEIVED_FILE
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        fields = {name: values[0] for name, values in parse_qs(body, keep_blank_values=True).items()}
        with open(sys.argv[2], "a", encoding="utf-8") as received:
            received.write(json.dumps(fields, ensure_ascii=False) + "\n")
        answer = "OK {0}".format(len(fields)).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(answer)))
        self.end_headers()
        self.wfile.write(answer)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
