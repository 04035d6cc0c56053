# Sourced by test.sh and start.sh from the project root after a build: starts the backend
# stand-in in the background (log: ots-server.log), stops it when the script exits, and waits
# until it answers.
dotnet stubs/OtsServer/bin/Debug/net10.0/OtsServer.dll > ots-server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 1 60); do
    curl -sf http://127.0.0.1:5101/api/ops/strategy/heartbeat >/dev/null && break
    sleep 0.5
done
