#!/bin/sh
# Builds the program and starts it with the file host stand-in of stubs/ as its HTTP proxy.
cd "$(dirname "$0")" && dotnet build src -nologo -v q || exit 1
port=${PORT:-8642}
python3 stubs/filehost.py $port ${FILES:-stubs/files} ${COUNTDOWN:-0} & host=$!
export http_proxy=http://127.0.0.1:$port MONO_IOMAP=all MONO_WINFORMS_XIM_STYLE=disabled PATH="$PWD/stubs:$PATH"
mono src/bin/Debug/net48/Downloader.exe
kill $host
