#!/usr/bin/env bash
# Builds the back end and serves site/ at http://127.0.0.1:8080/ (nginx in front of
# fastcgi-mono-server4) until Ctrl-C.
set -e
cd "$(dirname "$0")"
dotnet build ALLATRO.csproj -o site/bin
mkdir -p site/App_Data /tmp/allatro-nginx
[ -f site/App_Data/blog.db ] || sqlite3 site/App_Data/blog.db < src/blog.sql
trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap 'exit 130' INT TERM
fastcgi-mono-server4 /applications=/:"$PWD/site" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/site/" -c "$PWD/site/nginx.conf" -g 'daemon off;' &
echo "serving http://127.0.0.1:8080/ (Ctrl-C stops)"
wait -n
