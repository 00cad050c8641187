#!/bin/bash
# Builds the site and serves it on http://127.0.0.1:8080 until stopped (Ctrl+C).
set -e
cd "$(dirname "$0")"
dotnet build src
db=src/App_Data/MelsaZa.db
[ -f $db ] || sqlite3 $db "ATTACH '$db' AS inv; ATTACH '$db' AS cli; ATTACH '$db' AS dbo;" ".read src/App_Data/Esquema.sql"
trap 'kill $(jobs -p) 2>/dev/null' EXIT
aiosmtpd -n -l 127.0.0.1:2525 &
fastcgi-mono-server4 /applications=/:src /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/" -c nginx.conf &
wait
