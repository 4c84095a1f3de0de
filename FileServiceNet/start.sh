#!/usr/bin/env bash
# Starts the content server on this machine: the PostgreSQL cluster of DataAccess (its db/start.sh),
# the site (site/: FileServiceNet and the other services) on AspNetHost at http://127.0.0.1:PORT/ and
# the publishing worker. Ctrl-C (or SIGTERM) stops all three.
# Use: bash FileServiceNet/start.sh [port (8080)] [repository folder (the one in FileServiceNet/Web.config)]
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
cd "$root"
port="${1:-8080}"
config=site/FileServiceNet/Web.config
host=stubs/AspNetHost/bin/Debug/AspNetHost.exe
worker=stubs/PublishingWorker/bin/Debug/PublishingWorker.exe
[ -f "$config" ] && [ -f "$host" ] && [ -f "$worker" ] || dotnet build Program.sln -nologo -v quiet -clp:ErrorsOnly
if [ -n "${2:-}" ]; then
  repo="$(mkdir -p "$2" && cd "$2" && pwd)"
  sed -i "s#key=\"ContentRepository\" value=\"[^\"]*\"#key=\"ContentRepository\" value=\"$repo\"#" "$config"
fi
repo=$(sed -n 's#.*key="ContentRepository" value="\([^"]*\)".*#\1#p' "$config")
mkdir -p "$repo"

db=evberia.ClientManager.DataAccess/db
eval "$(bash $db/start.sh)"
pids=()
stop() {
  trap - EXIT INT TERM
  for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done
  wait || true
  bash $db/stop.sh "$EVBERIA_DB_DIR"
  echo "stopped"
}
trap stop EXIT
trap 'exit 130' INT TERM
mono "$worker" "$repo" & pids+=($!)
mono "$host" site "$port" & pids+=($!)
echo "database:   $EVBERIA_DB_CONNECTION"
echo "repository: $repo"
echo "service:    http://127.0.0.1:$port/FileServiceNet/FileService.asmx (Ctrl-C stops)"
wait -n   # one of them has ended (or Ctrl-C): stop the others
