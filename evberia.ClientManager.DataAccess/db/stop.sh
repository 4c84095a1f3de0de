#!/usr/bin/env bash
# Stops the cluster that start.sh made and removes its folder. Use: bash stop.sh "$EVBERIA_DB_DIR"
set -u
dir="${1:-${EVBERIA_DB_DIR:-}}"
[ -n "$dir" ] && [ -d "$dir/data" ] || exit 0
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
as=(); [ "$(id -u)" -eq 0 ] && as=(runuser -u postgres --)
"${as[@]}" "$bin/pg_ctl" -D "$dir/data" -m immediate -w stop >/dev/null
rm -rf "$dir"
