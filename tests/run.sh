#!/usr/bin/env bash
# Builds the program, runs it against WMI repositories written here, and checks each fingerprint.
set -u
cd "$(dirname "$0")/.."
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT
dotnet build src -nologo -v q -o "$tmp/bin" >"$tmp/build.log" || { cat "$tmp/build.log"; exit 1; }
passed=0 failed=0

check() { # name, repository JSON, expected joined string (none: must fail)
  printf '%s' "$2" >"$tmp/wmi.json"
  local want got
  want=${3+$(printf '%s' "$3" | sha1sum | cut -c1-40 | tr a-f A-F)}
  got=$(WMI_REPOSITORY="$tmp/wmi.json" dotnet "$tmp/bin/FingerPrint.dll" 2>/dev/null)
  if [ "$got" = "$want" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL $1: got '$got', want '$want'"; fi
}

check "baseboard serial and disk 0, listed after disk 1" \
  '{"Win32_BaseBoard":[{"SerialNumber":"MB1"}],"Win32_DiskDrive":[{"Index":"1","Model":"M1","Signature":"11","SerialNumber":"S1"},{"Index":"0","Model":"M0","Signature":"22","SerialNumber":"S0"}]}' \
  "MB1M022S0"
check "missing signature and baseboard add empty strings" \
  '{"Win32_DiskDrive":[{"Index":"0","Model":"M0","SerialNumber":"S0"}]}' \
  "M0S0"
check "unreadable repository fails" ''

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
