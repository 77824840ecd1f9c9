#!/usr/bin/env bash
# Starts and stops the stand-ins for the hosts the phonebook talks to, all on localhost with
# their state in one temp folder: Debian's slapd for the LDAP directory, Debian's krb5-kdc for
# the Kerberos sign-in of Integrated Security, and stubs/sqlserver for SQL Server. Without a
# DISPLAY it starts a desktop too: Xvfb with the openbox window manager (minimising needs one).
#   standins.sh start | stop       start or stop them
#   standins.sh run CMD ARGS...    start them, run CMD with that environment, stop them again
#   standins.sh program            the same for the built ZalreLix.exe, with the example
#                                  ServerSettings.xml in its app-data folder when none is there
set -u
STUBS=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
STATE=${ZALRELIX_STANDINS:-${TMPDIR:-/tmp}/zalrelix-standins}
LDAP_PORT=${LDAP_PORT:-3890}
KDC_PORT=${KDC_PORT:-8888}
SQL_PORT=${SQL_PORT:-14330}
ACCOUNT=$(id -un)
REALM=ZALRELIX.TEST

export KRB5_CONFIG=$STATE/krb5/krb5.conf KRB5_KDC_PROFILE=$STATE/krb5/kdc.conf KRB5CCNAME=FILE:$STATE/krb5/ccache
export MONO_IOMAP=all XDG_DATA_HOME=$STATE/data PATH=$STUBS/bin:$PATH VNCVIEWER_LOG=$STATE/vncviewer.log
export ZALRELIX_SERVER_SETTINGS=$STATE/ServerSettings.xml

wait_port() {
  for _ in $(seq 50); do (exec 3<>/dev/tcp/localhost/$1) 2>/dev/null && return 0; sleep 0.2; done
  echo "standins: nothing listens on port $1" >&2; return 1
}

start_directory() {
  local d=$STATE/ldap
  mkdir -p "$d/db"
  cat > "$d/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/inetorgperson.schema
include $STUBS/directory/ad.schema
modulepath /usr/lib/ldap
moduleload back_mdb
pidfile $d/slapd.pid
access to * by * read
database mdb
suffix "dc=zalrelix,dc=test"
rootdn "cn=admin,dc=zalrelix,dc=test"
directory $d/db
CONF
  sed "s/@USER@/$ACCOUNT/" "$STUBS/directory/seed.ldif" | slapadd -q -f "$d/slapd.conf" || return 1
  slapd -f "$d/slapd.conf" -h "ldap://localhost:$LDAP_PORT/" || return 1
  wait_port "$LDAP_PORT"
}

start_kdc() {
  local k=$STATE/krb5
  mkdir -p "$k"
  cat > "$k/krb5.conf" <<CONF
[libdefaults]
  default_realm = $REALM
  dns_lookup_kdc = false
  dns_lookup_realm = false
  rdns = false
[realms]
  $REALM = {
    kdc = localhost:$KDC_PORT
  }
[domain_realm]
  localhost = $REALM
CONF
  cat > "$k/kdc.conf" <<CONF
[kdcdefaults]
  kdc_ports = $KDC_PORT
  kdc_tcp_ports = $KDC_PORT
[realms]
  $REALM = {
    database_name = $k/principal
    key_stash_file = $k/stash
    acl_file = $k/kadm5.acl
  }
CONF
  kdb5_util create -s -r "$REALM" -P stand-in-master >/dev/null || return 1
  kadmin.local -q "addprinc -pw stand-in $ACCOUNT" >/dev/null 2>&1
  kadmin.local -q "addprinc -randkey MSSQLSvc/localhost:$SQL_PORT" >/dev/null 2>&1
  krb5kdc -P "$k/kdc.pid" || return 1
  wait_port "$KDC_PORT" && echo stand-in | kinit "$ACCOUNT" >/dev/null
}

start_desktop() {
  export DISPLAY=:${XVFB_DISPLAY:-91}
  Xvfb "$DISPLAY" -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
  echo $! > "$STATE/xvfb.pid"
  for _ in $(seq 50); do [ -e "/tmp/.X11-unix/X${DISPLAY#:}" ] && break; sleep 0.2; done
  openbox >/dev/null 2>&1 &
  echo $! > "$STATE/openbox.pid"
}

start_sqlserver() {
  python3 "$STUBS/sqlserver/tds_server.py" "$SQL_PORT" "$STATE/phonebook.sqlite" > "$STATE/sqlserver.log" 2>&1 &
  echo $! > "$STATE/sqlserver.pid"
  wait_port "$SQL_PORT"
}

start() {
  stop
  mkdir -p "$STATE" "$XDG_DATA_HOME"
  sed -e "s#@PORT@#$LDAP_PORT#" -e "s#@SQLPORT@#$SQL_PORT#" -e "s#@PHOTOS@#$STUBS/photos#" \
    "$STUBS/ServerSettings.xml" > "$ZALRELIX_SERVER_SETTINGS"
  [ -n "${DISPLAY:-}" ] || start_desktop
  start_directory && start_kdc && start_sqlserver
}

stop() {
  for p in "$STATE"/ldap/slapd.pid "$STATE"/krb5/kdc.pid "$STATE"/*.pid; do
    [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null
  done
  sleep 0.5
  rm -rf "$STATE"
}

case "${1:-}" in
  start) start ;;
  stop) stop ;;
  run) shift; start || { stop; exit 1; }; "$@"; rc=$?; stop; exit $rc ;;
  program)
    settings=$XDG_DATA_HOME/VELLETIX/phonebook/ServerSettings.xml
    start || { stop; exit 1; }
    [ -f "$settings" ] || { mkdir -p "$(dirname "$settings")"; cp "$ZALRELIX_SERVER_SETTINGS" "$settings"; }
    (cd "$STUBS/../ZalreLix/bin/Debug/net48" && mono ZalreLix.exe); rc=$?; stop; exit $rc ;;
  *) echo "usage: $0 start|stop|run CMD...|program" >&2; exit 2 ;;
esac
