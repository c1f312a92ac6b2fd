#!/usr/bin/env python3
"""Stand-in for the studio's asset download server: builds the bundles that bundles.txt lists into a
folder and serves it with Python's own static file server on 127.0.0.1.

    python3 stubs/AssetServer/serve.py [PORT]      (default 8765)
"""
import os, sys, tempfile, zipfile, http.server, functools

here = os.path.dirname(os.path.abspath(__file__))
root = os.path.dirname(os.path.dirname(here))
port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
site = tempfile.mkdtemp(prefix="vinny-assets-")
for line in open(os.path.join(here, "bundles.txt")):
    line = line.strip()
    if not line or line.startswith("#"):
        continue
    bundle, files = line.split(":", 1)
    target = os.path.join(site, bundle)
    os.makedirs(os.path.dirname(target), exist_ok=True)
    with zipfile.ZipFile(target, "w") as z:
        for f in files.split():
            z.write(os.path.join(root, f), os.path.basename(f))
handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=site)
server = http.server.ThreadingHTTPServer(("127.0.0.1", port), handler)
print("serving asset bundles on http://127.0.0.1:%d/" % port, flush=True)
server.serve_forever()
