#!/usr/bin/env python3
"""Stand-in for the VPN Shield account server, on loopback only.

It keeps accounts, sessions, sent recovery mails and support tickets in accounts.json, mails.json
and tickets.json of the stand-in state folder ($VPNSHIELD_STUBS, else ~/.vpnshield-stubs), checks
logins, passwords, e-mails and session tokens, and answers with the program's GenericError codes.
As a billing service it answers "no paid subscription" to every account, unless a test's own call
to /test/grant gave that account one (servers and an expiry date); that route exists only in a
server started with --test-grants, as the tests start it.

Every call is a POST of a JSON object; the answer is {"Data": ..., "Error": null} or
{"Data": null, "Error": {"Code": "<code>", "Message": "..."}}.
"""
import argparse
import json
import os
import re
import secrets
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse

LOCK = threading.Lock()
ERRORS = {
    100: "No input data", 101: "Invalid input data", 103: "Login is already used",
    104: "Password should have at least 5 symbols", 105: "Invalid email format",
    106: "Login must contain only A-Za-z0-9-", 107: "Email is already used", 108: "Please, login first",
    109: "Wrong login or password", 110: "User not found", 113: "Email was not found",
}
LOGIN = re.compile(r"^[A-Za-z0-9-]+$")
EMAIL = re.compile(r"^[^@\s]+@[^@\s]+\.[^@\s]+$")


def state_dir():
    folder = os.environ.get("VPNSHIELD_STUBS") or os.path.join(os.path.expanduser("~"), ".vpnshield-stubs")
    os.makedirs(folder, exist_ok=True)
    return folder


def load(name, default):
    path = os.path.join(state_dir(), name)
    if not os.path.exists(path):
        return default
    with open(path, encoding="utf-8") as f:
        return json.load(f)


def save(name, value):
    path = os.path.join(state_dir(), name)
    with open(path + ".tmp", "w", encoding="utf-8") as f:
        json.dump(value, f, indent=1)
    os.replace(path + ".tmp", path)


class Failure(Exception):
    def __init__(self, code):
        super().__init__(ERRORS[code])
        self.code = code


def account_of_session(accounts, request):
    token = request.get("session")
    for login, account in accounts.items():
        if token and token in account["sessions"]:
            return login, account
    raise Failure(108)


def new_session(account):
    token = secrets.token_hex(16)
    account["sessions"].append(token)
    return {"Token": token}


def register(request, accounts):
    login, password, email = request.get("login") or "", request.get("password") or "", request.get("email") or ""
    if not login or not password:
        raise Failure(100)
    if not LOGIN.match(login):
        raise Failure(106)
    if len(password) < 5:
        raise Failure(104)
    if not EMAIL.match(email):
        raise Failure(105)
    if login.lower() in (name.lower() for name in accounts):
        raise Failure(103)
    if email.lower() in (account["email"].lower() for account in accounts.values()):
        raise Failure(107)
    accounts[login] = {"password": password, "email": email, "sessions": [], "subscription": None}
    return new_session(accounts[login])


def login(request, accounts):
    account = accounts.get(request.get("login") or "")
    if account is None or account["password"] != request.get("password"):
        raise Failure(109)
    return new_session(account)


def logout(request, accounts):
    _, account = account_of_session(accounts, request)
    account["sessions"].remove(request["session"])
    return {}


def change_password(request, accounts):
    name, account = account_of_session(accounts, request)
    if name != request.get("login") or account["password"] != request.get("oldPassword"):
        raise Failure(109)
    if len(request.get("newPassword") or "") < 5:
        raise Failure(104)
    account["password"] = request["newPassword"]
    account["sessions"] = []
    return new_session(account)


def recover(request, accounts):
    email = (request.get("email") or "").lower()
    for name, account in accounts.items():
        if account["email"].lower() == email:
            mails = load("mails.json", [])
            mails.append({"to": account["email"], "login": name, "subject": "VPN Shield account recovery"})
            save("mails.json", mails)
            return {}
    raise Failure(113)


def subscription(request, accounts):
    _, account = account_of_session(accounts, request)
    granted = account.get("subscription")
    if not granted:
        return {"Products": [], "Profile": None, "Message": {"Text": "No paid subscription"}}
    return {"Products": [{"ExpirationDate": granted["expiration"]}],
            "Profile": {"Servers": granted["servers"]}, "Message": granted.get("message")}


def ticket(request, accounts):
    if request.get("session"):
        account_of_session(accounts, request)
    if not request.get("topic") or not request.get("question") or not EMAIL.match(request.get("email") or ""):
        raise Failure(101)
    tickets = load("tickets.json", [])
    tickets.append({key: request.get(key) for key in
                    ("login", "email", "expirationDate", "topic", "question", "screenshot", "statistics")})
    save("tickets.json", tickets)
    return {}


def grant(request, accounts):
    """For the tests only: gives an account a paid subscription."""
    account = accounts.get(request.get("login") or "")
    if account is None:
        raise Failure(110)
    account["subscription"] = {"expiration": request["expiration"], "servers": request["servers"],
                               "message": request.get("message")}
    return {}


ROUTES = {"/register": register, "/login": login, "/logout": logout, "/password": change_password,
          "/recover": recover, "/subscription": subscription, "/ticket": ticket}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        route = ROUTES.get(urlparse(self.path).path.rstrip("/"))
        if route is None:
            self.send_error(404)
            return
        try:
            length = int(self.headers.get("Content-Length") or 0)
            request = json.loads(self.rfile.read(length) or b"{}")
            with LOCK:
                accounts = load("accounts.json", {})
                data = route(request, accounts)
                save("accounts.json", accounts)
            answer = {"Data": data, "Error": None}
        except Failure as failure:
            answer = {"Data": None, "Error": {"Code": str(failure.code), "Message": str(failure)}}
        except (ValueError, KeyError, TypeError):
            answer = {"Data": None, "Error": {"Code": "101", "Message": ERRORS[101]}}
        body = json.dumps(answer).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, fmt, *args):
        pass


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--address", default="http://127.0.0.1:8642/")
    parser.add_argument("--test-grants", action="store_true", help="serve /test/grant, for the tests only")
    arguments = parser.parse_args()
    if arguments.test_grants:
        ROUTES["/test/grant"] = grant
    address = urlparse(arguments.address)
    if address.hostname not in ("127.0.0.1", "localhost", "::1"):
        parser.error("the stand-in listens on loopback only")
    ThreadingHTTPServer((address.hostname, address.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
