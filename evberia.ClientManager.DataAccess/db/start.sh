#!/usr/bin/env bash
# Starts a throwaway PostgreSQL cluster (stand-in for the SQL Server of the DataAccess layer)
# on 127.0.0.1 and a free port, loads schema.sql and prints the connection string.
# Use: eval "$(bash start.sh)"  -> exports EVBERIA_DB_CONNECTION and EVBERIA_DB_DIR
# Stop: bash stop.sh "$EVBERIA_DB_DIR"
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
bin=$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)
[ -x "$bin/initdb" ] || { echo "start.sh: PostgreSQL not found (apt-get install postgresql)" >&2; exit 1; }
dir=$(mktemp -d /tmp/evberia-db.XXXXXX)
chmod 755 "$dir"
as=()
if [ "$(id -u)" -eq 0 ]; then chown postgres "$dir"; as=(runuser -u postgres --); fi
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1",0)); print(s.getsockname()[1])')
"${as[@]}" "$bin/initdb" -D "$dir/data" -U evberia --auth=trust -E UTF8 >"$dir/initdb.log" 2>&1 \
  || { cat "$dir/initdb.log" >&2; exit 1; }
"${as[@]}" "$bin/pg_ctl" -D "$dir/data" -l "$dir/server.log" -w \
  -o "-h 127.0.0.1 -p $port -k $dir -c fsync=off" start >/dev/null \
  || { cat "$dir/server.log" >&2; exit 1; }
trap 'bash "$here/stop.sh" "$dir"' ERR
"$bin/psql" -q -h 127.0.0.1 -p "$port" -U evberia -d postgres -v ON_ERROR_STOP=1 -f "$here/schema.sql" >/dev/null
echo "export EVBERIA_DB_DIR='$dir'"
echo "export EVBERIA_DB_CONNECTION='Host=127.0.0.1;Port=$port;Username=evberia;Database=postgres'"
