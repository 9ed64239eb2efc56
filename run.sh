#!/usr/bin/env bash
# ./run.sh start : builds and starts the whole program (PostgreSQL, the SQL Server stand-in,
#                  fastcgi-mono-server4 and nginx) and prints the login page's URL.
# ./run.sh test  : the same, then builds the tests and runs them under Mono.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
RUN=${APPBASE_RUN:-/tmp/appbase}
PGPORT=5433 SQLPORT=14330 FCGIPORT=9000 WEBPORT=8080

up() { (echo > "/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_port() {
    for _ in $(seq 1 90); do up "$1" && return 0; sleep 1; done
    echo "nothing answers on 127.0.0.1:$1" >&2; return 1
}
as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

build() {
    dotnet build src/APPBASE.csproj -nologo -v q
    dotnet build stubs/SqlServer -c Release -nologo -v q -o "$RUN/sqlserver"
}

start_database() {
    local pgbin psql
    pgbin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
    if [ ! -s "$RUN/pg/PG_VERSION" ]; then
        mkdir -p "$RUN/pg"
        [ "$(id -u)" = 0 ] && chown postgres "$RUN/pg"
        as_postgres "$pgbin/initdb" -D "$RUN/pg" -U postgres --auth=trust > /dev/null
    fi
    up $PGPORT || as_postgres "$pgbin/pg_ctl" -D "$RUN/pg" -l "$RUN/pg/server.log" -w -o \
        "-p $PGPORT -k /tmp -c listen_addresses=127.0.0.1 -c max_connections=300" start > /dev/null
    psql="psql -X -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p $PGPORT"
    $psql -U postgres -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'appbase'" | grep -q 1 ||
        $psql -U postgres -c "CREATE ROLE appbase LOGIN"
    if ! $psql -U postgres -tAc "SELECT 1 FROM pg_database WHERE datname = 'APPBASE'" | grep -q 1; then
        $psql -U postgres -c 'CREATE DATABASE "APPBASE" OWNER appbase'
        $psql -U appbase -d APPBASE -f db/schema.sql
    fi
    if ! up $SQLPORT; then
        nohup dotnet "$RUN/sqlserver/SqlServer.dll" $SQLPORT "Host=127.0.0.1;Port=$PGPORT" > "$RUN/sqlserver.log" 2>&1 &
        wait_port $SQLPORT
    fi
}

start_site() {
    if ! up $FCGIPORT; then
        nohup fastcgi-mono-server4 "/applications=/:$ROOT/src" "/socket=tcp:127.0.0.1:$FCGIPORT" > "$RUN/fastcgi.log" 2>&1 &
        wait_port $FCGIPORT
    fi
    cat > "$RUN/nginx.conf" <<EOF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$WEBPORT;
        root $ROOT/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGIPORT;
        }
    }
}
EOF
    up $WEBPORT || nginx -c "$RUN/nginx.conf"
    wait_port $WEBPORT
}

mkdir -p "$RUN"
build
start_database
start_site
case "${1:-start}" in
    start)
        echo "Login page: http://127.0.0.1:$WEBPORT/frmLogin.aspx"
        ;;
    test)
        dotnet build tests -nologo -v q
        packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
        mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
            tests/bin/Debug/net48/APPBASE.Tests.dll -noappdomain
        ;;
esac
