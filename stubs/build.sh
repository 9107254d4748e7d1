#!/bin/sh
# Builds the program and the stand-ins of this folder (into stubs/bin, which git ignores).
set -e
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$here/bin"
gcc -shared -fPIC -O2 -o "$here/bin/libkernel32.so" "$here/kernel32.c"
gcc -shared -fPIC -O2 -o "$here/bin/libuser32.dll.so" "$here/user32.c" -lX11 -lpthread
# The framework's public key, taken from Mono's own System.Management; the stand-in is delay-signed
# with it, which Mono does not check.
sn -q -e /usr/lib/mono/gac/System.Management/4.0.0.0__b03f5f7f11d50a3a/System.Management.dll "$here/bin/framework.pub"
mcs -nologo -target:library -delaysign+ -keyfile:"$here/bin/framework.pub" -out:"$here/bin/System.Management.dll" "$here/System.Management.cs"
dotnet build -nologo -v q "$here/../src/RalvoNex.csproj"
