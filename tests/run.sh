#!/bin/sh
# Builds, then runs the tests with the stand-ins loaded and HOME and TMPDIR set to a folder of the
# run's own, removed afterwards.
set -e
here=$(cd "$(dirname "$0")" && pwd)
"$here/../stubs/build.sh"
dotnet build -nologo -v q "$here/RalvoNex.Tests.csproj"
home=$(mktemp -d)
trap 'rm -rf "$home"' EXIT
HOME=$home TMPDIR=$home "$here/../stubs/env.sh" dotnet test --no-build "$here/RalvoNex.Tests.csproj" "$@"
