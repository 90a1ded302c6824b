#!/bin/bash
# Starts the site on this machine: MariaDB, the FTP server for uploaded documents, the word splitter,
# fastcgi-mono-server4 and nginx, all on 127.0.0.1. `./start.sh stop` ends them.
# VACATION_PORT (8080), VACATION_DB_PORT (3306), VACATION_FCGI_PORT (9000) and VACATION_FTP_PORT (2121)
# set the ports; the site reads them from .data/run/site.config. The data lives under .data/.
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
DATA="$ROOT/.data"
PORT="${VACATION_PORT:-8080}"
DB_PORT="${VACATION_DB_PORT:-3306}"
FCGI_PORT="${VACATION_FCGI_PORT:-9000}"
FTP_PORT="${VACATION_FTP_PORT:-2121}"
RUN="$DATA/run"
export MONO_IOMAP=all

stop() {
  for name in nginx fastcgi ftp segmenter mariadb; do
    if [ -f "$RUN/$name.pid" ]; then
      pid="$(cat "$RUN/$name.pid")"
      kill "$pid" 2>/dev/null || true
      for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
      rm -f "$RUN/$name.pid"
    fi
  done
}

if [ "$1" = "stop" ]; then stop; exit 0; fi

mkdir -p "$RUN" "$DATA/log" "$DATA/ftp/upload/documents" "$DATA/ftp/upload/images" "$DATA/ftp/upload/videos"
cat > "$RUN/site.config" <<CONF
<appSettings>
  <add key="vacationPictureUrl" value="http://127.0.0.1:$PORT" />
  <add key="FtpPort" value="$FTP_PORT" />
  <add key="DbPort" value="$DB_PORT" />
</appSettings>
CONF

# MariaDB
new_db=""
if [ ! -d "$DATA/mysql/mysql" ]; then
  mkdir -p "$DATA/mysql"
  mariadb-install-db --user=root --datadir="$DATA/mysql" --auth-root-authentication-method=normal >"$DATA/log/mariadb-install.log" 2>&1
  new_db=1
fi
mariadbd --user=root --datadir="$DATA/mysql" --socket="$RUN/mysql.sock" --port="$DB_PORT" \
  --bind-address=127.0.0.1 --pid-file="$RUN/mariadbd.pid" --character-set-server=utf8mb4 \
  --collation-server=utf8mb4_general_ci --log-error="$DATA/log/mariadb.log" >/dev/null 2>&1 &
echo $! > "$RUN/mariadb.pid"
for _ in $(seq 1 100); do mariadb -uroot --socket="$RUN/mysql.sock" -e "select 1" >/dev/null 2>&1 && break; sleep 0.3; done
if [ -n "$new_db" ] || ! mariadb -uroot --socket="$RUN/mysql.sock" -e "use vacation" >/dev/null 2>&1; then
  mariadb -uroot --socket="$RUN/mysql.sock" <<SQL
create database if not exists vacation character set utf8mb4 collate utf8mb4_general_ci;
create user if not exists 'vacation'@'127.0.0.1' identified by 'vacation';
create user if not exists 'vacation'@'localhost' identified by 'vacation';
grant all on vacation.* to 'vacation'@'127.0.0.1';
grant all on vacation.* to 'vacation'@'localhost';
SQL
  for f in "$ROOT"/db/*.sql; do
    mariadb -uroot --socket="$RUN/mysql.sock" --default-character-set=utf8mb4 vacation < "$f"
  done
fi

# FTP server for uploaded files (user and password as in Web.config)
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$FTP_PORT" -w -d "$DATA/ftp" -u vacation -P vacation >"$DATA/log/ftp.log" 2>&1 &
echo $! > "$RUN/ftp.pid"

# Stand-in for the word-splitting program: finishes the tag tasks (stubs/TermSegmenter.py)
/usr/bin/python3 "$ROOT/stubs/TermSegmenter.py" "$DB_PORT" >"$DATA/log/segmenter.log" 2>&1 &
echo $! > "$RUN/segmenter.pid"

# fastcgi-mono-server4 and nginx
fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:"$FCGI_PORT" \
  /logfile="$DATA/log/fastcgi.log" >"$DATA/log/fastcgi.out" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
cat > "$RUN/nginx.conf" <<NGINX
daemon off;
worker_processes 1;
pid $RUN/nginx.pid.nginx;
error_log $DATA/log/nginx-error.log;
events { worker_connections 256; }
http {
  include /etc/nginx/mime.types;
  access_log $DATA/log/nginx-access.log;
  client_body_temp_path $RUN/body;
  fastcgi_temp_path $RUN/fastcgi;
  proxy_temp_path $RUN/proxy;
  uwsgi_temp_path $RUN/uwsgi;
  scgi_temp_path $RUN/scgi;
  client_max_body_size 20m;
  charset utf-8;
  charset_types text/xml text/plain text/css application/javascript application/json;
  server {
    listen 127.0.0.1:$PORT;
    root $ROOT/src;
    location /upload/ { root $DATA/ftp; }
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
NGINX
nginx -c "$RUN/nginx.conf" -p "$RUN" >"$DATA/log/nginx.out" 2>&1 &
echo $! > "$RUN/nginx.pid"

for _ in $(seq 1 150); do
  code="$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/User/Login" || true)"
  [ "$code" = "200" ] && break
  sleep 1
done
echo "Vacation is at http://127.0.0.1:$PORT/User/Login (HTTP $code)"
