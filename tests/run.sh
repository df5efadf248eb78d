#!/bin/bash
# Builds DSMLCmd, starts the stand-in DSML server and runs the program as a user does.
cd "$(dirname "$0")/.."
t=$(mktemp -d)
dotnet build src/DSMLCmd -o $t >$t/log || { cat $t/log; exit 1; }
port=$((20000 + RANDOM % 20000))
python3 stubs/dsml_server.py $port 2>/dev/null &
trap "kill $!; rm -rf $t" EXIT
for i in {1..50}; do (: </dev/tcp/localhost/$port) 2>/dev/null && break; sleep 0.2; done
url=http://localhost:$port/dsml/adssoap.dsmlx
run() { o=$(dotnet $t/DSMLCmd.dll "$@" 2>&1); }
line() { run "${@:2}"; [ $(wc -l <<<"$o") = 1 ] && grep -q "$1" <<<"$o"; }
usage() { run && grep -q '^Usage: DSMLCmd url inputFile' <<<"$o" && run $url && grep -q '^Usage:' <<<"$o"; }
errors() {
  line '^Invalid URI: ' not-a-url x && line '^Could not find file' $url x &&
  line refused http://localhost:1/ examples/add.xml
}
console() { run $url examples/add.xml && [ $(grep -c '^      <addResponse>' <<<"$o") = 2 ] && [ $(grep -c 'code="0"' <<<"$o") = 2 ]; }
file() {
  run $url examples/search.xml $t/r && [ -z "$o" ] && o=$(iconv -f UTF-16 $t/r) &&
  grep -q '"CN=Ann Lee,' <<<"$o" && grep -q '"CN=Bob Ray,' <<<"$o" && grep -q '<searchResultDone>' <<<"$o"
}
pass=0 fail=0
for test in usage errors console file; do
  if $test; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $test"; fi
done
echo "$pass passed, $fail failed"
[ $fail = 0 ]
