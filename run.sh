#!/usr/bin/env bash
# Installs what is missing, builds, and serves the site at http://127.0.0.1:8080/ until stopped.
set -e
cd "$(dirname "$0")"
packages="mono-fastcgi-server4 libmono-system-web-mvc3.0-cil mono-mcs nginx"
dpkg -s $packages >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $packages; }
dotnet build src
[ -d src/node_modules ] || (cd src && npm ci)
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 &
trap "kill $!" EXIT
nginx -p "$PWD/" -c "$PWD/nginx.conf" -g "daemon off;"
