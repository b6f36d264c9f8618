#!/bin/sh
# Regenerates the game data from fbs/*.fbs and json/*.json:
#   - the GameData.* reader classes in ../src/GameData/<name>_generated.cs;
#   - the binaries in ../Resources/Data/<name>.bytes (Resources.Load("Data/<name>") as TextAsset).
# Needs flatc (Debian: apt-get install flatbuffers-compiler, 2.0.8). Its C# output is adapted to the
# Google.FlatBuffers runtime package (namespace Google.FlatBuffers, no 2.0.8 version check), and the
# builder methods are dropped: the game only reads these tables.
set -e
cd "$(dirname "$0")"
src=../src/GameData
out=../Resources/Data
mkdir -p "$src" "$out"

flatc --csharp --gen-onefile -o "$src" fbs/*.fbs
for f in "$src"/*_generated.cs; do
  sed -i -e 's/global::FlatBuffers/global::Google.FlatBuffers/' \
         -e '/ValidateVersion/d' \
         -e '/FlatBufferBuilder builder/,/^}$/{/^}$/!d}' \
         -e '3a // Adapted by Data/build.sh: Google.FlatBuffers runtime, reader API only.' "$f"
done

for f in json/*.json; do
  name=$(basename "$f" .json)
  flatc -b -o "$out" "fbs/$name.fbs" "$f"
  mv "$out/$name.bin" "$out/$name.bytes"
done
