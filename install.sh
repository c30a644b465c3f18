#!/bin/bash
# Installs on Debian (as root) what the build, the game and the tests need: SDL2, OpenAL, the content
# builder's libraries and ffmpeg (with the mgcb-ffmpeg/mgcb-ffprobe names it looks for), Xvfb.
set -e
packages="libsdl2-2.0-0 libopenal-dev libfreeimage-dev libfreetype-dev fontconfig fonts-dejavu-core ffmpeg xvfb xauth libgl1-mesa-dri"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi
ln -sf /usr/bin/ffmpeg /usr/local/bin/mgcb-ffmpeg
ln -sf /usr/bin/ffprobe /usr/local/bin/mgcb-ffprobe
