#!/bin/bash
# Makes Resources/GuideData/level_<map>_guide_<mode>.txt with the game's own recorder (PlayerbackService): for each
# control mode a new player plays maps 0-2 through the host (play-<mode>.txt); each pass saves the run as
# PlayerPlayBackDatas/missionModel_<map>.record. In this run only (a copy of the root), the guides replay a record
# that sets the guide on the end point. Run from the repo after a build, alone on the machine or in `unshare -n`.
set -e
cd "$(dirname "$0")/../.."
root=$(mktemp -d); cp -r Resources StreamingAssets "$root"; mkdir -p "$root/Resources/GuideData" Resources/GuideData
for m in 0 1 2; do for mode in easy normal; do
  echo '{"operationRecord":["{\"currentTime\":0.5,\"pos\":{\"x\":550,\"y\":-690,\"z\":0},\"operaType\":8}"]}' > "$root/Resources/GuideData/level_${m}_guide_$mode.txt"
done; done
for mode in Simple:easy Normal:normal; do
  data=$(mktemp -d)
  { printf 'wait 8\nclick UIRoot/ControlModelChooseWindow/root/Button_%sMode\nwait 1\nclick UIRoot/ShowPlayModelWindow/root/Button_levelGameModel\nwait 2\nclick UIRoot/GameLevelChooseWindow/root/Button_playGame\nwait 16\n' ${mode%:*}
    for m in 0 1 2; do [ $m = 0 ] || printf 'click UIRoot/LevelPassWindow/root/buttons/Button_NextLevel\nwait 3.6\n'
      cat tests/GuideRecords/play-${mode#*:}.txt; echo wait 4; done; echo quit; } | dotnet run --project host --no-build -- --data "$data" --root "$root" 2>/dev/null
  for m in 0 1 2; do cp "$data/PlayerPlayBackDatas/missionModel_$m.record" "Resources/GuideData/level_${m}_guide_${mode#*:}.txt"; done
done
