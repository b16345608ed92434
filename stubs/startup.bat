#!/bin/bash
# Stand-in for Tomcat's <root>\tomcat\bin\startup.bat: starts the back-end stand-in (Backend.exe,
# beside this file) as a process named tomcat7, which ZalroRia finds and stops by that name. Mono
# names a process after its executable file, so it runs under a copy of the Mono runtime called
# tomcat7. The port is ZalroRia's Port setting (<root>/ZalroRia/config.xml, ":8668" form).
# ZalroRia starts it with the argument "1", which is ignored. Backend.exe prints
# "Server startup in N ms" on stderr.
cd "$(dirname "$0")"
port=$(grep -o '<Port[^>]*value="[^"]*"' ../../ZalroRia/config.xml 2>/dev/null | sed 's/.*value="//; s/[":]//g')
[ -n "$port" ] || port=8668

runtime=$(readlink -f "$(command -v mono)")
if ! cmp -s "$runtime" tomcat7; then
  cp "$runtime" tomcat7.new && mv -f tomcat7.new tomcat7
fi
# Not exec: in the process that started this script (ZalroRia), Mono names that child by its full
# path, which GetProcessesByName("tomcat7") misses; a grandchild is found. Its request log goes to
# tomcat/logs (ZalroRia may end before it does); its stderr reaches ZalroRia.
./tomcat7 Backend.exe "$port" backend.json ../webapps/canyin-frontdesk/static >> ../logs/backend.log &
wait $!
