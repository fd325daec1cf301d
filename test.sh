#!/usr/bin/env bash
# Installs what is missing (Mono, PostgreSQL), starts PostgreSQL, loads the schema and the SQL
# Server stand-in, builds the library, its tests and its example, and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"

if ! dpkg -s mono-complete postgresql >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete postgresql
fi
# A machine made from an image may keep the socket lock file of a server that no longer runs; a
# live process that happens to hold its number would stop PostgreSQL from starting.
if ! pgrep -x postgres >/dev/null; then rm -f /var/run/postgresql/.s.PGSQL.*.lock; fi
service postgresql start

su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
select 'create role kaifapingtai login password ''kaifapingtai'''
  where not exists (select from pg_roles where rolname = 'kaifapingtai')\gexec
drop database if exists kaifapingtai;
create database kaifapingtai owner kaifapingtai encoding 'UTF8' template template0 locale 'C';
SQL
PGPASSWORD=kaifapingtai psql -q -h 127.0.0.1 -U kaifapingtai -d kaifapingtai -v ON_ERROR_STOP=1 \
  -f src/schema.sql -f stubs/sqlserver.sql

dotnet build tests/Tests.csproj -nologo -v q
dotnet build examples/ShowUser/ShowUser.csproj -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
for part in -notrait -trait; do
  MONO_IOMAP=all mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll $part Host=Web
done
