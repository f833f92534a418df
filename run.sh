#!/usr/bin/env bash
# Builds Ad's Globe and serves it at http://127.0.0.1:8080/ until stopped.
# "./run.sh test" runs the tests against it instead, then stops what it started.
set -e
cd "$(dirname "$0")"
site=$PWD/src/MvcApplication1

pg=$(pg_lsclusters -h | awk 'NR==1{print $1}')
pg_ctlcluster "$pg" main start 2>/dev/null && stop_pg="pg_ctlcluster $pg main stop" || true
sql() { su postgres -c "psql -qtAc \"$1\""; }
[ "$(sql "select 1 from pg_roles where rolname='adsglobe'")" = 1 ] || sql "create role adsglobe login password 'adsglobe'"
[ "$(sql "select 1 from pg_database where datname='adsglobe'")" = 1 ] || sql "create database adsglobe owner adsglobe"

dotnet build "$site"
trap 'kill $(jobs -p) 2>/dev/null; $stop_pg' EXIT
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 &
nginx -p "$site/" -e stderr -c "$PWD/nginx.conf" &
for i in $(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/ && break; sleep 1; done
echo "Ad's Globe is at http://127.0.0.1:8080/"

if [ "$1" = test ]; then
    dotnet test tests
else
    wait
fi
