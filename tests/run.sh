#!/bin/bash
# Runs each test class in a test host of its own: every MainForm keeps its background workers
# for good (one form per process in the program), so classes must not share a process.
# Prints "N passed, N failed" at the end; exits non-zero when a test fails.
cd "$(dirname "$0")/.."
passed=0; failed=0; rc=0
for class in $(grep -ho "^public class \w*Tests" tests/BrariVio.Tests/*.cs | awk '{print $3}'); do
  out=$(xvfb-run -a dotnet test BrariVio.sln --no-build --filter "FullyQualifiedName~$class.&FullyQualifiedName!~Auto$class." 2>&1) || rc=1
  echo "$out" | grep -E "^(Passed|Failed)!|^\s+Failed |Error Message" -A2
  p=$(echo "$out" | sed -n 's/.*Passed: *\([0-9]*\),.*/\1/p' | tail -1); f=$(echo "$out" | sed -n 's/.*Failed: *\([0-9]*\),.*/\1/p' | tail -1)
  [ -z "$p" ] && rc=1
  passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0}))
done
echo "$passed passed, $failed failed"
exit $rc
