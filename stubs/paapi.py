#!/usr/bin/env python3
"""Stand-in for the Product Advertising API, an ad service that can't be had here.

    python3 stubs/paapi.py PORT ACCESS_KEY SECRET

Listens on 127.0.0.1:PORT. A GET ItemSearch request must carry ACCESS_KEY as AWSAccessKeyId and a
Signature computed as the service asks (Base64 HMAC-SHA256, under SECRET, of "GET", the Host
header, the path and the sorted, RFC 3986-encoded query, one per line); a wrong key or signature
gets the service's error answer. The items are made from the request's Keywords, SearchIndex and
AssociateTag.
"""
import base64
import hashlib
import hmac
import sys
import urllib.parse
import zlib
from http.server import BaseHTTPRequestHandler, HTTPServer
from xml.sax.saxutils import escape

NAMESPACE = "http://webservices.amazon.com/AWSECommerceService/2011-08-01"
PORT, ACCESS_KEY, SECRET = int(sys.argv[1]), sys.argv[2], sys.argv[3]


def quote(value):
    return urllib.parse.quote(value, safe="-_.~")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        params = dict(urllib.parse.parse_qsl(url.query, keep_blank_values=True))
        signature = params.pop("Signature", "")
        canonical = "&".join(k + "=" + quote(v) for k, v in sorted(params.items()))
        host = self.headers.get("Host", "").lower()
        digest = hmac.new(SECRET.encode(), f"GET\n{host}\n{url.path}\n{canonical}".encode(), hashlib.sha256).digest()
        if params.get("AWSAccessKeyId") != ACCESS_KEY:
            return self.error("InvalidClientTokenId", "The AWS Access Key Id you provided does not exist in our records.")
        if not hmac.compare_digest(signature, base64.b64encode(digest).decode()):
            return self.error("SignatureDoesNotMatch", "The request signature we calculated does not match the signature you provided.")
        keywords, index, tag = params.get("Keywords", ""), params.get("SearchIndex", ""), params.get("AssociateTag", "")
        items = []
        for n in range(1, 4):
            crc = zlib.crc32(f"{index}/{keywords}/{n}".encode())
            asin = "B%09X" % crc
            title = f"{keywords} ({index}) #{n}"
            items.append(
                f"<Item><ASIN>{asin}</ASIN>"
                f"<DetailPageURL>{escape(f'http://{host}/dp/{asin}?tag={quote(tag)}')}</DetailPageURL>"
                f"<SmallImage><URL>http://{escape(host)}/images/{asin}.jpg</URL></SmallImage>"
                f"<ItemAttributes><Title>{escape(title)}</Title><ListPrice><FormattedPrice>${crc % 9000 / 100 + 10:.2f}"
                f"</FormattedPrice></ListPrice></ItemAttributes><EditorialReviews><EditorialReview><Content>"
                f"{escape(f'A {index} pick for {keywords}.')}</Content></EditorialReview></EditorialReviews></Item>")
        self.answer(200, f'<ItemSearchResponse xmlns="{NAMESPACE}"><Items><Request><IsValid>True</IsValid></Request>'
                         f"<TotalResults>{len(items)}</TotalResults>{''.join(items)}</Items></ItemSearchResponse>")

    def error(self, code, message):
        self.answer(403, '<ItemSearchErrorResponse xmlns="http://ecs.amazonaws.com/doc/2011-08-01/">'
                            f"<Error><Code>{code}</Code><Message>{escape(message)}</Message></Error></ItemSearchErrorResponse>")

    def answer(self, status, body):
        data = ('<?xml version="1.0" encoding="UTF-8"?>' + body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=UTF-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, format, *args):
        pass


HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
