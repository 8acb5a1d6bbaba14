#!/usr/bin/env bash
# Starts the hosts the back end talks to, on 127.0.0.1, without an init system (run as root):
#   - Redis (Debian's redis-server) on 127.0.0.1:6379, no password;
#   - RabbitMQ (Debian's rabbitmq-server) on 127.0.0.1:5672 with the virtual hosts the code names
#     (/, sales, stock, LongZhou), user guest with full permissions on each;
#   - stubs/sellerapi/server.py, the stand-in for the seller API, its token service and the ERP API,
#     on 127.0.0.1:$SELLERAPI_PORT (default 5080) with data dir $SELLERAPI_DATA
#     (default stubs/sellerapi/data); its output goes to stubs/sellerapi/server.log, its pid to
#     stubs/sellerapi/server.pid.
# Installs the missing packages first. Idempotent: whatever already answers is left alone.
set -euo pipefail

HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
PORT="${SELLERAPI_PORT:-5080}"
DATA="${SELLERAPI_DATA:-$HERE/sellerapi/data}"
export DEBIAN_FRONTEND=noninteractive
# Keep RabbitMQ's AMQP listener, epmd and Erlang distribution (server and CLI) on the loopback.
export RABBITMQ_NODE_IP_ADDRESS=127.0.0.1 ERL_EPMD_ADDRESS=127.0.0.1
export RABBITMQ_SERVER_ADDITIONAL_ERL_ARGS="-kernel inet_dist_use_interface {127,0,0,1}"
export RABBITMQ_CTL_ERL_ARGS="-kernel inet_dist_use_interface {127,0,0,1}"

need=()
command -v redis-server >/dev/null || need+=(redis-server)
command -v rabbitmq-server >/dev/null || need+=(rabbitmq-server)
command -v python3 >/dev/null || need+=(python3)
if [ ${#need[@]} -gt 0 ]; then
    echo "installing ${need[*]}"
    apt-get install -y --no-install-recommends "${need[@]}" \
        || { apt-get update && apt-get install -y --no-install-recommends "${need[@]}"; }
fi

# Redis
if [ "$(redis-cli -h 127.0.0.1 -p 6379 ping 2>/dev/null)" != "PONG" ]; then
    echo "starting redis-server"
    mkdir -p /var/lib/redis
    redis-server --bind 127.0.0.1 --port 6379 --daemonize yes --dir /var/lib/redis
    for _ in $(seq 1 30); do
        [ "$(redis-cli -h 127.0.0.1 -p 6379 ping 2>/dev/null)" = "PONG" ] && break
        sleep 1
    done
fi
[ "$(redis-cli -h 127.0.0.1 -p 6379 ping)" = "PONG" ]
echo "redis up"

# RabbitMQ
if ! rabbitmqctl -q status >/dev/null 2>&1; then
    echo "starting rabbitmq-server"
    rabbitmq-server -detached
fi
for i in $(seq 1 60); do
    rabbitmqctl -q await_startup --timeout 10 >/dev/null 2>&1 && break
    [ "$i" = 60 ] && { echo "rabbitmq did not start" >&2; exit 1; }
    sleep 2
done
echo "rabbitmq up"
for vhost in / sales stock LongZhou; do
    if ! rabbitmqctl -s list_vhosts name | grep -qx -- "$vhost"; then
        rabbitmqctl -q add_vhost "$vhost"
    fi
    rabbitmqctl -q set_permissions -p "$vhost" guest ".*" ".*" ".*"
done
echo "vhosts: $(rabbitmqctl -s list_vhosts name | tr '\n' ' ')"

# Seller API / token service / ERP stand-in
answers() {
    python3 - "$PORT" <<'EOF'
import sys, urllib.request, urllib.error
try:
    urllib.request.urlopen("http://127.0.0.1:%s/erp-probe" % sys.argv[1], timeout=2)
except urllib.error.HTTPError:
    sys.exit(0)
except Exception:
    sys.exit(1)
EOF
}
if ! answers; then
    echo "starting sellerapi stand-in on 127.0.0.1:$PORT, data $DATA"
    mkdir -p "$DATA"
    setsid nohup python3 "$HERE/sellerapi/server.py" "$PORT" "$DATA" >>"$HERE/sellerapi/server.log" 2>&1 </dev/null &
    echo $! >"$HERE/sellerapi/server.pid"
    for i in $(seq 1 30); do
        answers && break
        [ "$i" = 30 ] && { echo "sellerapi stand-in did not start, see $HERE/sellerapi/server.log" >&2; exit 1; }
        sleep 1
    done
fi
echo "sellerapi stand-in up on http://127.0.0.1:$PORT"
