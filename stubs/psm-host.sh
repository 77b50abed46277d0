#!/usr/bin/env bash
# Stand-in for the PlayStation Mobile device's file layout: the application is mounted at
# /Application (here the repo's Application/ folder) and save data lives in /Documents.
# Usage: bash stubs/psm-host.sh CMD...
set -e
repo=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p "$repo/Application"
if [ "$(readlink /Application 2>/dev/null)" != "$repo/Application" ]; then
  rm -rf /Application
  ln -s "$repo/Application" /Application
fi
mkdir -p /Documents
exec "$@"
