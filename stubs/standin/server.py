#!/usr/bin/env python3
"""Stand-in for the web hosts the program talks to, which cannot be had here:
- www.autolist.example: the listing site of the site module autolist_example (private offers at
  /private/search, dealer offers at /dealer/list), its detail pages /car/<id>.html and its
  pictures /pictures/<name> (blank images), all from the cars of a data file (cars.json beside
  this file, or --data), re-read on every request so cars can be added while it runs;
- www.translate.example: the translation service (GET /translate?lp=de_en&text=...), a small word
  table per language pair; words it lacks stay as they are;
- www.vehicle-search.example: the update server, /Update/... served from the --update-dir folder.
The program reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:<port>/), so requests carry
absolute addresses and are told apart by host. Loopback only; stops when killed.

    python3 server.py --port 8642 [--data cars.json] [--update-dir folder]
"""
import argparse
import html
import json
import os
import re
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
# More matches than this and the result page says "too many" instead of listing them.
TOO_MANY = 20
# Query-string names of each search path (Search/autolist_private.xml, Search/autolist_dealer.xml):
# name -> (car field, test). An empty value means "any".
SEARCHES = {
    "/private/search": ("private", {"make": ("make", "is"), "model": ("model", "in"),
                                    "price_to": ("price", "max"), "fuel": ("fuel", "is"),
                                    "accident_free": ("accident_free", "flag")}),
    "/dealer/list": ("dealer", {"brand": ("make", "is"), "modelname": ("model", "in"),
                                "maxprice": ("price", "max"), "year_from": ("year", "min"),
                                "no_accident": ("accident_free", "flag")}),
}
WORDS = {
    "de_en": {"Technische": "Technical", "Daten": "data", "Erstzulassung": "First registration",
              "Kilometerstand": "Mileage", "Kraftstoff": "Fuel", "Benzin": "Petrol",
              "Unfallfrei": "Accident-free", "Ja": "Yes", "Nein": "No", "Ausstattung": "Equipment",
              "Klimaanlage": "Air conditioning", "Schiebedach": "Sunroof", "Sitzheizung": "Seat heating",
              "Navigationssystem": "Navigation system", "Anhängerkupplung": "Tow bar",
              "Sturzbügel": "Crash bars", "Telefon": "Phone"},
    "de_fr": {"Technische": "Techniques", "Daten": "données", "Erstzulassung": "Mise en circulation",
              "Kilometerstand": "Kilométrage", "Kraftstoff": "Carburant", "Benzin": "Essence",
              "Unfallfrei": "Sans accident", "Ja": "Oui", "Nein": "Non", "Ausstattung": "Équipement",
              "Klimaanlage": "Climatisation", "Schiebedach": "Toit ouvrant", "Sitzheizung": "Sièges chauffants",
              "Navigationssystem": "GPS", "Anhängerkupplung": "Attelage", "Sturzbügel": "Pare-carters",
              "Telefon": "Téléphone"},
    "de_ro": {"Technische": "Tehnice", "Daten": "date", "Erstzulassung": "Prima înmatriculare",
              "Kilometerstand": "Kilometraj", "Kraftstoff": "Combustibil", "Benzin": "Benzină",
              "Unfallfrei": "Fără accidente", "Ja": "Da", "Nein": "Nu", "Ausstattung": "Dotări",
              "Klimaanlage": "Aer condiționat", "Schiebedach": "Trapă", "Sitzheizung": "Scaune încălzite",
              "Navigationssystem": "Navigație", "Anhängerkupplung": "Cârlig de remorcare",
              "Sturzbügel": "Protecții", "Telefon": "Telefon"},
}


def load_cars():
    with open(ARGS.data, encoding="utf-8") as f:
        return json.load(f)


def matches(car, field, test, value):
    if test == "is":
        return str(car[field]).lower() == value.lower()
    if test == "in":
        return value.lower() in str(car[field]).lower()
    if test == "flag":
        return bool(car[field])
    try:
        bound = int(value)
    except ValueError:
        return False
    return car[field] <= bound if test == "max" else car[field] >= bound


def result_page(path, query):
    seller, names = SEARCHES[path]
    found = []
    for car in load_cars():
        if car["seller"] != seller or query.get("category", car["category"]).lower() != car["category"].lower():
            continue
        if all(matches(car, names[n][0], names[n][1], v) for n, v in query.items() if n in names and v):
            found.append(car)
    if not found:
        return '<p id="none">Keine Fahrzeuge gefunden.</p>'
    if len(found) > TOO_MANY:
        return '<p id="toomany">Mehr als %d Fahrzeuge gefunden, bitte die Suche eingrenzen.</p>' % TOO_MANY
    rows = ['<p>Gefunden: <span id="count">%d</span></p>' % len(found)]
    for car in found:
        rows.append('<div class="car" data-id="%s"><a class="detail" href="/car/%s.html">'
                    '<img class="picture" src="/pictures/%s" /></a><span class="make">%s</span> '
                    '<span class="price">%d</span> <span class="description">%s</span></div>'
                    % (car["id"], car["id"], car["pictures"][0], html.escape(car["make"] + " " + car["model"]),
                       car["price"], html.escape(car["description"])))
    return "\n".join(rows)


def detail_page(car):
    data = [("Erstzulassung", car["year"]), ("Kilometerstand", "%d km" % car["km"]),
            ("Kraftstoff", "Diesel" if car["fuel"] == "diesel" else "Benzin"),
            ("Unfallfrei", "Ja" if car["accident_free"] else "Nein")]
    rows = ['<div class="contact">%s</div>' % html.escape(car["contact"]),
            '<div class="section"><h2>Technische Daten</h2><table>']
    rows += ["<tr><th>%s</th><td>%s</td></tr>" % (n, v) for n, v in data]
    rows.append('</table></div><div class="section"><h2>Ausstattung</h2><table>')
    rows += ["<tr><td>%s</td></tr>" % html.escape(e) for e in car["equipment"]]
    rows.append("</table></div>")
    rows += ['<img class="picture" src="/pictures/%s" />' % p for p in car["pictures"]]
    return "\n".join(rows)


def translate(pair, text):
    table = WORDS.get(pair, {})
    return re.sub(r"\w+", lambda m: table.get(m.group(0), m.group(0)), text)


class Handler(BaseHTTPRequestHandler):
    timeout = 30

    def send(self, status, body, kind="text/html; charset=utf-8"):
        if isinstance(body, str):
            body = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def page(self, body):
        self.send(200, "<html><head><title>autolist.example</title></head><body>\n%s\n</body></html>" % body)

    def do_GET(self):
        url = urlsplit(self.path)
        host = (url.hostname or self.headers.get("Host", "").split(":")[0]).lower()
        query = {k: v[0] for k, v in parse_qs(url.query, keep_blank_values=True).items()}
        path = unquote(url.path)
        if host == "www.autolist.example":
            if path in SEARCHES:
                return self.page(result_page(path, query))
            cars = load_cars()
            match = re.fullmatch(r"/car/(\w+)\.html", path)
            for car in cars:
                if match and car["id"] == match.group(1):
                    return self.page(detail_page(car))
                if path.startswith("/pictures/") and path[10:] in car["pictures"]:
                    with open(os.path.join(HERE, "blank.jpg"), "rb") as f:
                        return self.send(200, f.read(), "image/jpeg")
        elif host == "www.translate.example" and path == "/translate":
            return self.send(200, translate(query.get("lp", ""), query.get("text", "")), "text/plain; charset=utf-8")
        elif host == "www.vehicle-search.example" and path.startswith("/Update/") and ARGS.update_dir:
            root = os.path.realpath(ARGS.update_dir)
            file = os.path.realpath(os.path.join(root, path[8:].replace("\\", "/")))
            if file.startswith(root + os.sep) and os.path.isfile(file):
                with open(file, "rb") as f:
                    return self.send(200, f.read(), "application/octet-stream")
        self.send(404, "<html><body>Not found</body></html>")


if __name__ == "__main__":
    parser = argparse.ArgumentParser(description="Stand-in web hosts for the program (see the top of this file).")
    parser.add_argument("--port", type=int, required=True)
    parser.add_argument("--data", default=os.path.join(HERE, "cars.json"))
    parser.add_argument("--update-dir")
    ARGS = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", ARGS.port), Handler)
    server.daemon_threads = True
    server.serve_forever()
