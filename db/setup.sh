#!/usr/bin/env bash
# Installs what is missing, starts this machine's database servers and loads the project's schema into fresh
# databases: PostgreSQL, which stands in for SQL Server, and MariaDB for the MySQL connection, under the host
# name that UnitOfWork fixes, with TLS. The users are those whose encrypted credentials src/Configuracion.json
# holds. Runs as root; safe to run twice.
set -euo pipefail
cd "$(dirname "$0")/.."

MYSQL_HOST=aws.connect.psdb.cloud
SSL=/etc/mysql/ssl

missing=()
command -v pg_ctlcluster > /dev/null || missing+=(postgresql)
command -v mariadbd > /dev/null || missing+=(mariadb-server)
command -v update-ca-certificates > /dev/null || missing+=(ca-certificates)
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${missing[@]}"
fi

# SQL Server connection: PostgreSQL.
pg_ctlcluster 15 main status > /dev/null || pg_ctlcluster 15 main start
PGOPTIONS='-c client_min_messages=warning' runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 <<'SQL'
DROP DATABASE IF EXISTS core WITH (FORCE);
DROP ROLE IF EXISTS core_app;
CREATE ROLE core_app LOGIN PASSWORD 'Core-App-2026';
CREATE DATABASE core OWNER core_app;
SQL
cat stubs/SqlClient/sqlserver.sql db/sqlserver.sql |
    PGPASSWORD='Core-App-2026' psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U core_app -d core

# MySQL connection: MariaDB, reached under the fixed host name with a certificate this machine trusts.
grep -q " $MYSQL_HOST\$" /etc/hosts || echo "127.0.0.1 $MYSQL_HOST" >> /etc/hosts
if [ ! -f "$SSL/server.crt" ]; then
    mkdir -p "$SSL"
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=$MYSQL_HOST" \
        -addext "subjectAltName=DNS:$MYSQL_HOST" -keyout "$SSL/server.key" -out "$SSL/server.crt" 2> /dev/null
    chown -R mysql:mysql "$SSL"
    cp "$SSL/server.crt" "/usr/local/share/ca-certificates/$MYSQL_HOST.crt"
    update-ca-certificates > /dev/null
fi
# A server already running without TLS (started by its package, say) is stopped and started again with it.
mariadb -N -e "SELECT @@have_ssl" 2> /dev/null | grep -qx YES || mariadb-admin shutdown 2> /dev/null || true
if ! mariadb-admin ping > /dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    setsid mariadbd --user=mysql --bind-address=127.0.0.1 --ssl-cert="$SSL/server.crt" --ssl-key="$SSL/server.key" \
        > /var/log/mariadbd-core.log 2>&1 < /dev/null &
    for _ in $(seq 60); do mariadb-admin ping > /dev/null 2>&1 && break; sleep 1; done
fi
mariadb -u root <<'SQL'
DROP DATABASE IF EXISTS residenza;
CREATE DATABASE residenza;
DROP USER IF EXISTS 'residenza_app'@'%';
CREATE USER 'residenza_app'@'%' IDENTIFIED BY 'Residenza-App-2026';
GRANT ALL ON residenza.* TO 'residenza_app'@'%';
SQL
mariadb -u root residenza < db/mysql.sql
