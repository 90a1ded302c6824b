#!/bin/bash
# Installs the Debian packages the site needs, when they are missing.
set -e
need=""
for p in mono-complete mono-fastcgi-server4 nginx-light mariadb-server libmono-microsoft-web-infrastructure1.0-cil python3-pyftpdlib python3-jieba python3-pymysql curl; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -q
  apt-get install -y -q --no-install-recommends $need
fi
