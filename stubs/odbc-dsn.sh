#!/bin/sh
# ODBC administrator stand-in for this machine: registers a user DSN NAME for the SQLite file FILE
# with the SQLite3 ODBC driver from Debian (libsqliteodbc), once for unixODBC (~/.odbc.ini, through
# odbcinst) and once in Mono's registry, as the Windows ODBC administrator writes a user DSN:
# HKCU\Software\ODBC\ODBC.INI\ODBC Data Sources (value NAME = driver name, read by
# DatabaseWorker.GetDSNList) and HKCU\Software\ODBC\ODBC.INI\NAME (Driver, Database). Mono keeps
# HKCU under ~/.mono/registry/CurrentUser/, one directory per key, values in values.xml; the
# script writes it through Mono's own Registry API (csharp, from mono-complete).
# The file need not exist yet: the driver creates it on first connection.
# Usage: stubs/odbc-dsn.sh NAME FILE
set -eu
[ $# -eq 2 ] || { echo "usage: $0 NAME FILE" >&2; exit 2; }
DSN_NAME=$1
DSN_FILE=$(realpath -m "$2")
export DSN_NAME DSN_FILE
printf '[%s]\nDriver=SQLite3\nDatabase=%s\n' "$DSN_NAME" "$DSN_FILE" | odbcinst -i -s -h -r
# csharp keeps its history under XDG_CONFIG_HOME: /tmp keeps it out of the home directory.
XDG_CONFIG_HOME=/tmp csharp -e '
var name = Environment.GetEnvironmentVariable("DSN_NAME");
var k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\ODBC\ODBC.INI\ODBC Data Sources");
k.SetValue(name, "SQLite3 ODBC Driver");
k.Close();
k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\ODBC\ODBC.INI\" + name);
k.SetValue("Driver", "SQLite3");
k.SetValue("Database", Environment.GetEnvironmentVariable("DSN_FILE"));
k.Close();
'
