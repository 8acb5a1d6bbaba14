#!/usr/bin/env python3
# Stand-in for three outside HTTP services the back end calls:
#   - the marketplace's seller API (SP-API): orders/v0, fba/inbound/v0, reports/2021-06-30,
#     and the report document download (a presigned URL there, a route of this server here);
#   - Login with Amazon's token service (POST /auth/o2/token, refresh_token grant);
#   - the ERP's HTTP API (Servers:ErpApi + Servers:SetIrregularMapping), as any path under /erp/.
# Only the routes the code in Selmevan.Amazon.Service.RespApi (AmazonRestApiService,
# AmazonReportApiService, OrderSyncService), Selmevan.Amazon.Processer.Report and
# Selmevan.Amazon.Processers calls are served. Nothing is canned: every answer comes from the data directory,
# read at request time, filtered and paged as the query asks.
#
# Routes (all but the token, download and ERP routes need a live x-amz-access-token from the token
# route, else 403 {"errors":[{"code":"Unauthorized",...}]}; a token only sees its seller's data):
#   POST /auth/o2/token                      form grant_type=refresh_token, refresh_token, client_id, client_secret
#   GET  /orders/v0/orders                   LastUpdatedAfter/Before or CreatedAfter/Before, MarketplaceIds,
#                                            OrderStatuses, MaxResultsPerPage, NextToken -> {"payload": {Orders, NextToken}}
#   GET  /orders/v0/orders/{id}              -> {"payload": the order}
#   GET  /orders/v0/orders/{id}/orderItems   NextToken -> {"payload": {AmazonOrderId, OrderItems, NextToken}}
#   GET  /fba/inbound/v0/shipments           QueryType SHIPMENT|DATE_RANGE|NEXT_TOKEN, ShipmentIdList,
#                                            ShipmentStatusList, LastUpdatedAfter/Before, MarketplaceId, NextToken
#                                            -> {"payload": {ShipmentData, NextToken}}
#   GET  /fba/inbound/v0/shipments/{id}/items  MarketplaceId -> {"payload": {ItemData}}
#   GET  /reports/2021-06-30/reports         reportTypes, processingStatuses, marketplaceIds, createdSince,
#                                            createdUntil, pageSize, nextToken -> {reports, nextToken} newest first
#   POST /reports/2021-06-30/reports         {reportType, marketplaceIds, dataStartTime, dataEndTime} -> 202 {reportId}
#   GET  /reports/2021-06-30/reports/{id}    the report
#   GET  /reports/2021-06-30/documents/{id}  {reportDocumentId, url: http://<Host>/download/{id}, compressionAlgorithm: GZIP}
#   GET  /download/{id}                      the document, GZIP-compressed
#   POST /erp/<any path>                     recorded in erp_requests.jsonl; answers the JSON string "success"
#
# Usage: python3 server.py [PORT [DATA_DIR]]
#   env SELLERAPI_PORT (default 5080), SELLERAPI_DATA (default <this folder>/data),
#   SELLERAPI_PAGE (page size of order items and shipments, which take no page-size parameter;
#   default 100). Listens on 127.0.0.1 only.
#
# Data directory (all files optional; a missing file is an empty list/object):
#   tokens.json          refresh token -> seller id        {"Atzr|refresh-0001-abcdefghij": "A1SELLER"}
#   orders.json          orders as orders/v0 returns them, plus SellerId (not served back)
#                        [{"SellerId": "A1SELLER", "AmazonOrderId": "111-1", "MarketplaceId": "ATVPDKIKX0DER",
#                          "PurchaseDate": "2024-05-01T10:00:00Z", "LastUpdateDate": "2024-05-02T10:00:00Z",
#                          "OrderStatus": "Shipped", "PaymentMethodDetails": ["Standard"],
#                          "OrderTotal": {"CurrencyCode": "USD", "Amount": "10.00"}}]
#   order_items.json     order id -> its items              {"111-1": [{"OrderItemId": "1", "ASIN": "B0001",
#                          "SellerSKU": "123456-A", "QuantityOrdered": 1, "PromotionIds": [],
#                          "ItemPrice": {"CurrencyCode": "USD", "Amount": "10.00"}}]}
#   shipments.json       inbound shipments (InboundShipmentInfo) plus SellerId, MarketplaceId and
#                        LastUpdatedDate (these three are not served back)
#                        [{"SellerId": "A1SELLER", "MarketplaceId": "ATVPDKIKX0DER",
#                          "LastUpdatedDate": "2024-05-02T10:00:00Z", "ShipmentId": "FBA15ABC",
#                          "ShipmentName": "S1", "ShipmentStatus": "WORKING", "DestinationFulfillmentCenterId": "ONT8",
#                          "ShipFromAddress": {"Name": "W", "AddressLine1": "1 St", "City": "C",
#                          "StateOrProvinceCode": "CA", "CountryCode": "US", "PostalCode": "90001"}}]
#   shipment_items.json  shipment id -> its items (InboundShipmentItem)
#                        {"FBA15ABC": [{"ShipmentId": "FBA15ABC", "SellerSKU": "123456-A",
#                          "FulfillmentNetworkSKU": "X001", "QuantityShipped": 5, "QuantityReceived": 0, "QuantityInCase": 0}]}
#   reports.json         reports as reports/2021-06-30 returns them, plus sellerId (not served back)
#                        [{"sellerId": "A1SELLER", "reportId": "5001", "reportType": "GET_V2_SETTLEMENT_REPORT_DATA_FLAT_FILE",
#                          "processingStatus": "DONE", "marketplaceIds": ["ATVPDKIKX0DER"],
#                          "createdTime": "2024-05-01T00:00:00Z", "dataStartTime": "2024-04-15T00:00:00Z",
#                          "dataEndTime": "2024-04-29T00:00:00Z", "processingEndTime": "2024-05-01T00:05:00Z",
#                          "reportDocumentId": "DOC-5001"}]
#   documents/<reportDocumentId>.txt   the report text (tab-separated, header row first); served GZIP-compressed
#   documents/by_type/<reportType>.txt the text a report created through POST .../reports becomes
#                        when it is done; without such a file a created report ends CANCELLED (no data)
# Written by the server into the data directory:
#   issued_tokens.json   access tokens it issued (token -> seller, expiry), so a restart keeps them
#   created_reports.json reports created through POST: IN_QUEUE, IN_PROGRESS on the first GET, then
#                        DONE (document copied to documents/<new id>.txt) or CANCELLED on the second
#   erp_requests.jsonl   one JSON line per ERP request: time, path, Authorization header, body
import base64
import gzip
import json
import os
import sys
import threading
import time
import uuid
from datetime import datetime, timedelta, timezone
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else int(os.environ.get("SELLERAPI_PORT", "5080"))
DATA = sys.argv[2] if len(sys.argv) > 2 else os.environ.get(
    "SELLERAPI_DATA", os.path.join(os.path.dirname(os.path.abspath(__file__)), "data"))
PAGE = int(os.environ.get("SELLERAPI_PAGE", "100"))
TOKEN_LIFETIME = 3600
LOCK = threading.Lock()


def path_of(name):
    return os.path.join(DATA, name)


def load(name, empty):
    try:
        with open(path_of(name), encoding="utf-8") as f:
            return json.load(f)
    except FileNotFoundError:
        return empty


def save(name, value):
    os.makedirs(DATA, exist_ok=True)
    tmp = path_of(name) + ".tmp"
    with open(tmp, "w", encoding="utf-8") as f:
        json.dump(value, f, indent=1)
    os.replace(tmp, path_of(name))


def parse_time(text):
    # ISO 8601 as the data and the callers write it ("...Z", "+00:00", no zone = UTC, date only).
    if not text:
        return None
    text = text.strip()
    if text.endswith("Z"):
        text = text[:-1] + "+00:00"
    value = datetime.fromisoformat(text)
    if value.tzinfo is None:
        value = value.replace(tzinfo=timezone.utc)
    return value


def iso(value):
    return value.astimezone(timezone.utc).strftime("%Y-%m-%dT%H:%M:%SZ")


def now():
    return datetime.now(timezone.utc)


def make_token(query, offset):
    raw = json.dumps({"q": query, "o": offset}).encode("utf-8")
    return base64.urlsafe_b64encode(raw).decode("ascii")


def read_token(token):
    try:
        value = json.loads(base64.urlsafe_b64decode(token.encode("ascii")))
        return value["q"], int(value["o"])
    except Exception:
        return None, None


def page(items, query, offset, size):
    # One page from offset; the next token carries the query and the next offset.
    chunk = items[offset:offset + size]
    token = make_token(query, offset + size) if offset + size < len(items) else None
    return chunk, token


def listed(value):
    # A comma list (RestSharp sends one parameter) or repeated parameters.
    if value is None:
        return None
    out = []
    for part in value:
        out.extend(x.strip() for x in part.split(",") if x.strip())
    return out


def without(obj, keys):
    return {k: v for k, v in obj.items() if k not in keys}


class InputError(Exception):
    pass


class Handler(BaseHTTPRequestHandler):
    server_version = "sellerapi-stand-in"

    # ----- plumbing -----
    def answer(self, status, body, content_type="application/json"):
        data = body if isinstance(body, bytes) else json.dumps(body).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def error(self, status, code, message):
        self.answer(status, {"errors": [{"code": code, "message": message, "details": ""}]})

    def body(self):
        length = int(self.headers.get("Content-Length") or 0)
        return self.rfile.read(length) if length else b""

    def query(self):
        return parse_qs(urlsplit(self.path).query, keep_blank_values=True)

    def seller(self):
        # The seller whose access token came in x-amz-access-token, or None after answering 403.
        token = self.headers.get("x-amz-access-token")
        issued = load("issued_tokens.json", {}).get(token or "")
        if issued is None:
            self.error(403, "Unauthorized", "Access to requested resource is denied.")
            return None
        if issued["expires"] < time.time():
            self.error(403, "Unauthorized", "The access token you provided has expired.")
            return None
        return issued["sellerId"]

    def do_GET(self):
        self.route("GET")

    def do_POST(self):
        self.route("POST")

    def route(self, method):
        parts = [p for p in urlsplit(self.path).path.split("/") if p]
        try:
            if method == "POST" and parts == ["auth", "o2", "token"]:
                return self.token()
            if method == "POST" and parts[:1] == ["erp"]:
                return self.erp()
            if method == "GET" and parts[:1] == ["download"] and len(parts) == 2:
                return self.download(parts[1])
            if parts[:2] == ["reports", "2021-06-30"]:
                rest = parts[2:]
                if rest == ["reports"] and method == "GET":
                    return self.search_reports()
                if rest == ["reports"] and method == "POST":
                    return self.create_report()
                if len(rest) == 2 and rest[0] == "reports" and method == "GET":
                    return self.get_report(rest[1])
                if len(rest) == 2 and rest[0] == "documents" and method == "GET":
                    return self.get_document(rest[1])
            if method == "GET" and parts[:3] == ["orders", "v0", "orders"]:
                if len(parts) == 3:
                    return self.orders()
                if len(parts) == 4:
                    return self.order(parts[3])
                if len(parts) == 5 and parts[4] == "orderItems":
                    return self.order_items(parts[3])
            if method == "GET" and parts[:4] == ["fba", "inbound", "v0", "shipments"]:
                if len(parts) == 4:
                    return self.shipments()
                if len(parts) == 6 and parts[5] == "items":
                    return self.shipment_items(parts[4])
            self.error(404, "NotFound", "Resource not found.")
        except InputError as e:
            self.error(400, "InvalidInput", str(e))
        except ValueError as e:
            self.error(400, "InvalidInput", "Invalid input: " + str(e))
        except Exception as e:
            self.error(500, "InternalFailure", "%s: %s" % (type(e).__name__, e))

    # ----- Login with Amazon -----
    def token(self):
        form = parse_qs(self.body().decode("utf-8"), keep_blank_values=True)
        field = lambda name: (form.get(name) or [""])[0]
        if field("grant_type") != "refresh_token":
            return self.answer(400, {"error": "unsupported_grant_type",
                                     "error_description": "The authorization grant type is not supported."})
        if not field("client_id") or not field("client_secret"):
            return self.answer(401, {"error": "invalid_client",
                                     "error_description": "Client authentication failed."})
        refresh = field("refresh_token")
        seller = load("tokens.json", {}).get(refresh) if refresh else None
        if seller is None:
            return self.answer(400, {"error": "invalid_grant",
                                     "error_description": "The request has an invalid grant parameter : refresh_token"})
        access = "Atza|" + uuid.uuid4().hex + uuid.uuid4().hex
        with LOCK:
            issued = {k: v for k, v in load("issued_tokens.json", {}).items() if v["expires"] > time.time()}
            issued[access] = {"sellerId": seller, "expires": time.time() + TOKEN_LIFETIME}
            save("issued_tokens.json", issued)
        self.answer(200, {"access_token": access, "refresh_token": refresh,
                          "token_type": "bearer", "expires_in": TOKEN_LIFETIME})

    # ----- ERP -----
    def erp(self):
        line = {"time": iso(now()), "path": urlsplit(self.path).path,
                "authorization": self.headers.get("Authorization"),
                "body": self.body().decode("utf-8")}
        with LOCK:
            os.makedirs(DATA, exist_ok=True)
            with open(path_of("erp_requests.jsonl"), "a", encoding="utf-8") as f:
                f.write(json.dumps(line, ensure_ascii=False) + "\n")
        # ErpApi.SetIrregularMapping parses the reply and compares its text with "success".
        self.answer(200, "success")

    # ----- reports/2021-06-30 -----
    def all_reports(self):
        return load("reports.json", []) + load("created_reports.json", [])

    def report_out(self, report):
        return without(report, ("sellerId", "gets"))

    def search_reports(self):
        seller = self.seller()
        if seller is None:
            return
        q = self.query()
        if "nextToken" in q:
            query, offset = read_token(q["nextToken"][0])
            if query is None or query.get("seller") != seller:
                raise InputError("Invalid nextToken.")
        else:
            offset = 0
            query = {k: q[k][0] for k in q}
            query["seller"] = seller
            if not query.get("reportTypes"):
                raise InputError("reportTypes is required when nextToken is absent.")
        size = int(query.get("pageSize") or 10)
        if size < 1 or size > 100:
            raise InputError("pageSize must be between 1 and 100.")
        types = listed([query["reportTypes"]])
        statuses = listed([query["processingStatuses"]]) if query.get("processingStatuses") else None
        markets = listed([query["marketplaceIds"]]) if query.get("marketplaceIds") else None
        since = parse_time(query.get("createdSince")) or now() - timedelta(days=90)
        until = parse_time(query.get("createdUntil")) or now()
        found = [r for r in self.all_reports()
                 if r.get("sellerId") == query["seller"]
                 and r.get("reportType") in types
                 and (statuses is None or r.get("processingStatus") in statuses)
                 and (markets is None or set(markets) & set(r.get("marketplaceIds") or []))
                 and since <= parse_time(r.get("createdTime")) <= until]
        found.sort(key=lambda r: parse_time(r.get("createdTime")), reverse=True)
        chunk, token = page(found, query, offset, size)
        result = {"reports": [self.report_out(r) for r in chunk]}
        if token:
            result["nextToken"] = token
        self.answer(200, result)

    def create_report(self):
        seller = self.seller()
        if seller is None:
            return
        body = json.loads(self.body().decode("utf-8") or "{}")
        # RestSharp's AddJsonBody(string) sends the already-serialised text; accept it either way.
        if isinstance(body, str):
            body = json.loads(body)
        if not body.get("reportType") or not body.get("marketplaceIds"):
            raise InputError("reportType and marketplaceIds are required.")
        report = {"sellerId": seller, "reportId": str(uuid.uuid4().int % 10 ** 11),
                  "reportType": body["reportType"], "marketplaceIds": body["marketplaceIds"],
                  "processingStatus": "IN_QUEUE", "createdTime": iso(now()), "gets": 0}
        for key in ("dataStartTime", "dataEndTime"):
            if body.get(key):
                report[key] = body[key]
        with LOCK:
            save("created_reports.json", load("created_reports.json", []) + [report])
        self.answer(202, {"reportId": report["reportId"]})

    def get_report(self, report_id):
        seller = self.seller()
        if seller is None:
            return
        with LOCK:
            created = load("created_reports.json", [])
            report = next((r for r in created if r["reportId"] == report_id and r["sellerId"] == seller), None)
            if report is not None:
                self.advance(report)
                save("created_reports.json", created)
        if report is None:
            report = next((r for r in load("reports.json", [])
                           if r.get("reportId") == report_id and r.get("sellerId") == seller), None)
        if report is None:
            return self.error(404, "NotFound", "Report " + report_id + " not found.")
        self.answer(200, self.report_out(report))

    def advance(self, report):
        # A created report is IN_PROGRESS at its first GET and finished at the second.
        if report["processingStatus"] not in ("IN_QUEUE", "IN_PROGRESS"):
            return
        report["gets"] += 1
        if report["gets"] == 1:
            report["processingStatus"] = "IN_PROGRESS"
            report["processingStartTime"] = iso(now())
            return
        report["processingEndTime"] = iso(now())
        source = path_of(os.path.join("documents", "by_type", report["reportType"] + ".txt"))
        if not os.path.exists(source):
            report["processingStatus"] = "CANCELLED"
            return
        document_id = "amzn1.spdoc.1.4.na." + uuid.uuid4().hex
        with open(source, "rb") as f:
            text = f.read()
        with open(path_of(os.path.join("documents", document_id + ".txt")), "wb") as f:
            f.write(text)
        report["processingStatus"] = "DONE"
        report["reportDocumentId"] = document_id

    def get_document(self, document_id):
        if self.seller() is None:
            return
        if not os.path.exists(path_of(os.path.join("documents", document_id + ".txt"))):
            return self.error(404, "NotFound", "Report document " + document_id + " not found.")
        host = self.headers.get("Host") or "127.0.0.1:%d" % PORT
        self.answer(200, {"reportDocumentId": document_id,
                          "url": "http://" + host + "/download/" + document_id,
                          "compressionAlgorithm": "GZIP"})

    def download(self, document_id):
        try:
            with open(path_of(os.path.join("documents", document_id + ".txt")), "rb") as f:
                text = f.read()
        except (FileNotFoundError, IsADirectoryError):
            return self.answer(404, b"NoSuchKey", "text/plain")
        self.answer(200, gzip.compress(text), "application/octet-stream")

    # ----- orders/v0 -----
    def orders(self):
        seller = self.seller()
        if seller is None:
            return
        q = self.query()
        if q.get("NextToken", [""])[0]:
            query, offset = read_token(q["NextToken"][0])
            if query is None or query.get("seller") != seller:
                raise InputError("Invalid NextToken.")
        else:
            offset = 0
            query = {k: q[k][0] for k in q}
            query["seller"] = seller
            if not query.get("CreatedAfter") and not query.get("LastUpdatedAfter"):
                raise InputError("Either CreatedAfter or LastUpdatedAfter must be specified.")
            if not query.get("MarketplaceIds"):
                raise InputError("MarketplaceIds is required.")
        size = int(query.get("MaxResultsPerPage") or 100)
        if size < 1 or size > 100:
            raise InputError("MaxResultsPerPage must be between 1 and 100.")
        by_update = bool(query.get("LastUpdatedAfter"))
        field = "LastUpdateDate" if by_update else "PurchaseDate"
        after = parse_time(query.get("LastUpdatedAfter") if by_update else query.get("CreatedAfter"))
        before = parse_time(query.get("LastUpdatedBefore") if by_update else query.get("CreatedBefore"))
        markets = listed([query["MarketplaceIds"]])
        statuses = listed([query["OrderStatuses"]]) if query.get("OrderStatuses") else None
        found = [o for o in load("orders.json", [])
                 if o.get("SellerId") == query["seller"]
                 and o.get("MarketplaceId") in markets
                 and (statuses is None or o.get("OrderStatus") in statuses)
                 and after <= parse_time(o.get(field))
                 and (before is None or parse_time(o.get(field)) <= before)]
        found.sort(key=lambda o: parse_time(o.get(field)))
        chunk, token = page(found, query, offset, size)
        payload = {"Orders": [without(o, ("SellerId",)) for o in chunk]}
        payload["LastUpdatedBefore" if by_update else "CreatedBefore"] = iso(before or now())
        if token:
            payload["NextToken"] = token
        self.answer(200, {"payload": payload})

    def order(self, order_id):
        seller = self.seller()
        if seller is None:
            return
        found = next((o for o in load("orders.json", [])
                      if o.get("AmazonOrderId") == order_id and o.get("SellerId") == seller), None)
        if found is None:
            return self.error(404, "NotFound", "Order " + order_id + " not found.")
        self.answer(200, {"payload": without(found, ("SellerId",))})

    def order_items(self, order_id):
        seller = self.seller()
        if seller is None:
            return
        if not any(o.get("AmazonOrderId") == order_id and o.get("SellerId") == seller
                   for o in load("orders.json", [])):
            return self.error(404, "NotFound", "Order " + order_id + " not found.")
        q = self.query()
        offset = 0
        if q.get("NextToken", [""])[0]:
            query, offset = read_token(q["NextToken"][0])
            if query is None or query.get("order") != order_id:
                raise InputError("Invalid NextToken.")
        items = load("order_items.json", {}).get(order_id, [])
        chunk, token = page(items, {"order": order_id}, offset, PAGE)
        payload = {"AmazonOrderId": order_id, "OrderItems": chunk}
        if token:
            payload["NextToken"] = token
        self.answer(200, {"payload": payload})

    # ----- fba/inbound/v0 -----
    def shipments(self):
        seller = self.seller()
        if seller is None:
            return
        q = self.query()
        query_type = q.get("QueryType", [""])[0]
        if query_type == "NEXT_TOKEN":
            query, offset = read_token(q.get("NextToken", [""])[0])
            if query is None or query.get("seller") != seller:
                raise InputError("Invalid NextToken.")
        elif query_type in ("SHIPMENT", "DATE_RANGE"):
            offset = 0
            query = {k: q[k][0] for k in q}
            query["seller"] = seller
            if not query.get("MarketplaceId"):
                raise InputError("MarketplaceId is required.")
            if query_type == "SHIPMENT" and not query.get("ShipmentIdList") and not query.get("ShipmentStatusList"):
                raise InputError("ShipmentIdList or ShipmentStatusList is required.")
            if query_type == "DATE_RANGE" and (not query.get("LastUpdatedAfter") or not query.get("LastUpdatedBefore")):
                raise InputError("LastUpdatedAfter and LastUpdatedBefore are required.")
        else:
            raise InputError("QueryType must be SHIPMENT, DATE_RANGE or NEXT_TOKEN.")
        ids = listed([query["ShipmentIdList"]]) if query.get("ShipmentIdList") else None
        statuses = listed([query["ShipmentStatusList"]]) if query.get("ShipmentStatusList") else None
        after = parse_time(query.get("LastUpdatedAfter"))
        before = parse_time(query.get("LastUpdatedBefore"))
        found = [s for s in load("shipments.json", [])
                 if s.get("SellerId") == query["seller"]
                 and s.get("MarketplaceId") == query["MarketplaceId"]
                 and (ids is None or s.get("ShipmentId") in ids)
                 and (statuses is None or s.get("ShipmentStatus") in statuses)
                 and (after is None or after <= parse_time(s.get("LastUpdatedDate")))
                 and (before is None or parse_time(s.get("LastUpdatedDate")) <= before)]
        found.sort(key=lambda s: parse_time(s.get("LastUpdatedDate")) or now())
        chunk, token = page(found, query, offset, PAGE)
        payload = {"ShipmentData": [without(s, ("SellerId", "MarketplaceId", "LastUpdatedDate")) for s in chunk]}
        if token:
            payload["NextToken"] = token
        self.answer(200, {"payload": payload})

    def shipment_items(self, shipment_id):
        seller = self.seller()
        if seller is None:
            return
        q = self.query()
        market = q.get("MarketplaceId", [""])[0]
        if not market:
            raise InputError("MarketplaceId is required.")
        if not any(s.get("ShipmentId") == shipment_id and s.get("SellerId") == seller
                   and s.get("MarketplaceId") == market for s in load("shipments.json", [])):
            return self.error(404, "NotFound", "Shipment " + shipment_id + " not found.")
        items = load("shipment_items.json", {}).get(shipment_id, [])
        self.answer(200, {"payload": {"ItemData": items}})


if __name__ == "__main__":
    os.makedirs(DATA, exist_ok=True)
    httpd = ThreadingHTTPServer(("127.0.0.1", PORT), Handler)
    print("sellerapi stand-in on http://127.0.0.1:%d, data %s" % (PORT, DATA), flush=True)
    httpd.serve_forever()
