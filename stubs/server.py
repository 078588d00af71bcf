#!/usr/bin/env python3
"""Stand-in for the servers SVM talks to, on 127.0.0.1 only: the OBS bucket (PUT), the update
server and the SVM API (GET). Files live under a data folder:
  PUT /<bucket>/<key>  stores the body as <data>/<bucket>/<key> when <data>/<bucket> exists, else 404
  GET /<path>          answers with <data>/<path>, else 404
Usage: server.py PORT DATA_FOLDER"""
import http.server, os, sys

port, data = int(sys.argv[1]), os.path.abspath(sys.argv[2])


class Handler(http.server.BaseHTTPRequestHandler):
    def local(self):
        path = os.path.normpath(os.path.join(data, self.path.split("?")[0].lstrip("/")))
        return path if path.startswith(data + os.sep) else None

    def answer(self, code, body=b""):
        self.send_response(code)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        path = self.local()
        if path and os.path.isfile(path):
            with open(path, "rb") as f:
                return self.answer(200, f.read())
        self.answer(404)

    def do_PUT(self):
        path = self.local()
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        bucket = path and os.path.join(data, os.path.relpath(path, data).split(os.sep)[0])
        if not path or path == bucket or not os.path.isdir(bucket):
            return self.answer(404)
        os.makedirs(os.path.dirname(path), exist_ok=True)
        with open(path, "wb") as f:
            f.write(body)
        self.answer(200)


http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
