# Stand-in for a DSML v2 SOAP server, to run DSMLCmd here: python3 stubs/dsml_server.py PORT
# addRequest keeps the entry in memory; searchRequest returns each entry whose dn ends with its
# dn, case ignored (no scope or filter); other requests get code 53. No LDAP, no sign-in.
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer

SOAP = '{http://schemas.xmlsoap.org/soap/envelope/}'
D = '{urn:oasis:names:tc:DSML:2:0:core}'
ET.register_namespace('soap', SOAP[1:-1])
ET.register_namespace('', D[1:-1])
entries = {}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = ET.fromstring(self.rfile.read(int(self.headers['Content-Length'])))
        envelope = ET.Element(SOAP + 'Envelope')
        batch = ET.SubElement(ET.SubElement(envelope, SOAP + 'Body'), D + 'batchResponse')
        for request in body.find('.//' + D + 'batchRequest'):
            kind, dn = request.tag[len(D):-len('Request')], request.get('dn', '')
            response = ET.SubElement(batch, D + kind + 'Response')
            code = '0'
            if kind == 'add':
                entries[dn.lower()] = (dn, request.findall(D + 'attr'))
            elif kind == 'search':
                for key, (entry, attrs) in entries.items():
                    if key.endswith(dn.lower()):
                        ET.SubElement(response, D + 'searchResultEntry', dn=entry).extend(attrs)
                response = ET.SubElement(response, D + 'searchResultDone')
            else:
                code = '53'
            ET.SubElement(response, D + 'resultCode', code=code,
                          descr='unwillingToPerform' if int(code) else 'success')
        self.send_response(200)
        self.send_header('Content-Type', 'text/xml')
        self.end_headers()
        self.wfile.write(ET.tostring(envelope))


HTTPServer(('localhost', int(sys.argv[1])), Handler).serve_forever()
