#!/usr/bin/env bash
# The help-desk site: "run.sh start" installs what it needs, builds, and starts MariaDB, the site
# and nginx; "run.sh test" does the same on a fresh database, runs the tests and stops what it
# started; "run.sh stop" stops the site.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
PORT=${HELPDESK_PORT:-8080}
RUN=/tmp/helpdesk-run
URL="http://127.0.0.1:$PORT/"

install() {
    if ! command -v fastcgi-mono-server4 nginx mariadbd >/dev/null; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel mono-fastcgi-server4 nginx-light mariadb-server >/dev/null
    fi
    dotnet build stubs/Stubs.csproj -nologo -v q
    mkdir -p "$RUN" src/Uploads
}

# Starts MariaDB where it is not running; with "fresh", the database is made anew from db/.
database() {
    if ! mariadb-admin ping >/dev/null 2>&1; then
        service mariadb start >/dev/null
        touch "$RUN/mariadb.started"
    fi
    if [ "${1:-}" = fresh ]; then
        mariadb -e "DROP DATABASE IF EXISTS helpdesk"
    fi
    if ! mariadb -e "USE helpdesk" 2>/dev/null; then
        mariadb -e "CREATE DATABASE helpdesk CHARACTER SET utf8mb4;
            CREATE USER IF NOT EXISTS helpdesk@localhost IDENTIFIED BY 'helpdesk';
            GRANT ALL ON helpdesk.* TO helpdesk@localhost"
        cat db/schema.sql db/seed.sql | mariadb helpdesk
    fi
}

site() {
    fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:9000 >"$RUN/mono.log" 2>&1 &
    echo $! >"$RUN/mono.pid"
    cat >"$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx.log;
events {}
http {
    access_log off;
    client_max_body_size 20m;
    charset utf-8;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT/src;
        index Default.aspx;
        auth_basic "Helpdesk";
        auth_basic_user_file $ROOT/stubs/users.htpasswd;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_param REMOTE_USER \$remote_user;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
    nginx -c "$RUN/nginx.conf"
    # The first request compiles the site.
    for i in $(seq 60); do
        curl -sf -o /dev/null -u anna:hemligt "$URL" && return 0
        sleep 2
    done
    echo "the site did not start: see $RUN/mono.log" >&2
    return 1
}

stop() {
    [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -s stop 2>/dev/null || true
    [ -f "$RUN/mono.pid" ] && kill "$(cat "$RUN/mono.pid")" 2>/dev/null || true
    rm -f "$RUN/mono.pid"
    if [ -f "$RUN/mariadb.started" ]; then
        service mariadb stop >/dev/null || true
        rm -f "$RUN/mariadb.started"
    fi
}

case "${1:-}" in
start)
    install
    database
    site
    echo "The help desk runs at $URL" ;;
test)
    stop
    install
    database fresh
    trap stop EXIT
    site
    HELPDESK_URL="$URL" dotnet test tests/HelpDesk.Tests.csproj -nologo ;;
stop)
    stop ;;
*)
    echo "usage: run.sh start|test|stop" >&2
    exit 2 ;;
esac
