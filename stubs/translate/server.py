#!/usr/bin/env python3
"""Stand-in for the translation web service that PS2Lunch sends Japanese save titles to
(setting.ini [Setting] TranslateURL). It listens on 127.0.0.1 only and answers
GET /translate_a/single?...&q=<text> in the service's JSON shape,
[[["<translation>","<text>",null,null,1]],null,"ja"]. It is no translator: it turns kana into
romaji and full-width letters into ASCII, and leaves anything else as it is.

Usage: server.py [port]   (prints the port it listens on; 0 or none picks a free one)
Point the launcher at it with TranslateURL=http://127.0.0.1:<port>/translate_a/single?client=gtx&sl=ja&tl=en&dt=t&q=
"""
import json, sys, unicodedata
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlparse, parse_qs

ROMAJI = dict(zip(
    "あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわをん"
    "がぎぐげござじずぜぞだぢづでどばびぶべぼぱぴぷぺぽぁぃぅぇぉゃゅょー",
    "a i u e o ka ki ku ke ko sa shi su se so ta chi tsu te to na ni nu ne no ha hi fu he ho "
    "ma mi mu me mo ya yu yo ra ri ru re ro wa wo n ga gi gu ge go za ji zu ze zo da ji zu de do "
    "ba bi bu be bo pa pi pu pe po a i u e o ya yu yo -".split()))

def romaji(text):
    text = unicodedata.normalize("NFKC", text)
    out, double = [], False
    for ch in text:
        if "\u30a1" <= ch <= "\u30f6":
            ch = chr(ord(ch) - 0x60)
        if ch in ("っ",):
            double = True
            continue
        r = ROMAJI.get(ch, ch)
        if ch in "ゃゅょ" and out and out[-1].endswith("i") and len(out[-1]) > 1:
            prev = out.pop()[:-1]
            r = prev + ("" if prev in ("sh", "ch", "j") else "y") + r[-1]
        if double and r[:1].isalpha():
            r = r[0] + r
        double = False
        out.append(r)
    words = "".join(out)
    return words[:1].upper() + words[1:]

class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        q = parse_qs(urlparse(self.path).query).get("q", [""])[0]
        body = json.dumps([[[romaji(q), q, None, None, 1]], None, "ja"], ensure_ascii=False, separators=(",", ":")).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass

if __name__ == "__main__":
    server = HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
