#!/usr/bin/env bash
# Points the app's own host names at this machine, idempotently: a CA and a server certificate
# (openssl) for the names the code uses, the CA in the system trust store, and the names mapped
# to 127.0.0.1 in /etc/hosts. The certificates are kept in stubs/certs (out of git).
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
certs="$here/certs"
names=(api.slidecast.example www.vendor-support.example api.instagram.com graph.instagram.com)

command -v openssl >/dev/null || { apt-get update -qq && apt-get install -y -qq openssl >/dev/null; }
command -v update-ca-certificates >/dev/null || { apt-get update -qq && apt-get install -y -qq ca-certificates >/dev/null; }

mkdir -p "$certs"
if [ ! -f "$certs/server.crt" ] || ! openssl x509 -in "$certs/server.crt" -noout -text | grep -q "DNS:${names[-1]}"; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=CloudShow stand-in CA" \
    -keyout "$certs/ca.key" -out "$certs/ca.crt" 2>/dev/null
  san=$(printf 'DNS:%s,' "${names[@]}"); san=${san%,}
  openssl req -newkey rsa:2048 -nodes -subj "/CN=${names[0]}" -keyout "$certs/server.key" -out "$certs/server.csr" 2>/dev/null
  printf 'subjectAltName=%s\nbasicConstraints=CA:FALSE\nextendedKeyUsage=serverAuth\n' "$san" > "$certs/server.ext"
  openssl x509 -req -in "$certs/server.csr" -CA "$certs/ca.crt" -CAkey "$certs/ca.key" -CAcreateserial \
    -days 3650 -extfile "$certs/server.ext" -out "$certs/server.crt" 2>/dev/null
fi

if ! cmp -s "$certs/ca.crt" /usr/local/share/ca-certificates/cloudshow-standin-ca.crt; then
  cp "$certs/ca.crt" /usr/local/share/ca-certificates/cloudshow-standin-ca.crt
  update-ca-certificates >/dev/null 2>&1
fi

for name in "${names[@]}"; do
  grep -qE "^127\.0\.0\.1[[:space:]]+$name\$" /etc/hosts || echo "127.0.0.1 $name" >> /etc/hosts
done
