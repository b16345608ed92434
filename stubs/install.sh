#!/bin/bash
# Stand-in for the Windows installer: builds the install layout (the folders the Windows installer
# makes) under <root> from the built programs in bin/ and the stand-ins in stubs/, and writes the
# registry value the installer would (Mono's LocalMachine registry). Programs not built yet are skipped. A config.xml or
# backend.json already in the layout is kept (they hold settings and state).
# Usage: stubs/install.sh <root>      e.g. stubs/install.sh out/C:/tormetec
set -e
if [ -z "$1" ]; then
  echo "usage: $0 <root>" >&2
  exit 1
fi
repo=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p "$1"
root=$(cd "$1" && pwd)
static=$root/tomcat/webapps/canyin-frontdesk/static
mkdir -p "$root/ZalroRia" "$root/QuasaRen" "$root/mysql/bin" "$root/tomcat/bin" "$root/tomcat/logs" \
  "$root/canyinBackup" "$root/update" "$root/DownLoad" "$static"

# put FROM TO: copies the files of FROM into TO, keeping a config.xml or backend.json already there.
put() {
  [ -d "$1" ] || return 0
  for f in "$1"/*; do
    [ -e "$f" ] || continue
    n=$(basename "$f")
    if [ "$n" = config.xml -o "$n" = backend.json ] && [ -e "$2/$n" ]; then
      continue
    fi
    cp -r "$f" "$2/"
  done
}
put "$repo/bin/ZalroRia" "$root/ZalroRia"
put "$repo/bin/QuasaRen" "$root/QuasaRen"
put "$repo/bin/LorneRex" "$root/QuasaRen"
put "$repo/bin/GarbeFen" "$root/QuasaRen"
ln -sfn QuasaRen "$root/quasaren"
put "$repo/bin/Backend" "$root/tomcat/bin"
cp "$repo/stubs/startup.bat" "$root/tomcat/bin/"
cp "$repo/stubs/mysqld.exe" "$root/mysql/bin/"
# netstat -ano as on Windows, found in ZalroRia's folder (where it is started).
cp "$repo/stubs/netstat" "$root/ZalroRia/"
chmod +x "$root/tomcat/bin/startup.bat" "$root/mysql/bin/mysqld.exe"
cp "$repo/stubs/update/"*.xml "$root/update/"

# Versions from the back end's data file.
json=$repo/stubs/Backend/backend.json
version=$(sed -n 's/.*"currenVersion": *"\([^"]*\)".*/\1/p' "$json")
newVersion=$(sed -n 's/.*"version": *"\([^"]*\)".*/\1/p' "$json")
installer=$(sed -n 's/.*"file": *"\([^"]*\)".*/\1/p' "$json")

# The client package that LorneRex downloads: the client folder, entries under QuasaRen/.
rm -f "$static/QuasaRenV$version.zip"
(cd "$root" && zip -qr "$static/QuasaRenV$version.zip" QuasaRen -x 'QuasaRen/config.xml' 'QuasaRen/2[0-9][0-9][0-9][0-9][0-9]/*')

# The server installer that the update service's verUrl names (stubs/Setup.cs, a stand-in).
mcs -nologo -r:System.Windows.Forms -out:"$static/$installer" "$repo/stubs/Setup.cs"

# HKLM\Software\Microsoft\Windows\CurrentVersion\Uninstall\{3CE85AD9-…} DisplayVersion, as Mono
# keeps it for root (key names lower-cased).
key="/etc/mono/registry/LocalMachine/software/microsoft/windows/currentversion/uninstall/{3ce85ad9-57a2-44a2-9d07-2dd617f2b1ba}"
mkdir -p "$key"
printf '<values>\n<value name="DisplayVersion"\ntype="string">%s</value>\n</values>\n' "$version" > "$key/values.xml"
echo "layout ready: $root"
