/*
 * The play modes: endless runs, mission levels, PVP races, watching another player, and replays.
 */
public enum GameModel
{
    endlessModel,
    missionModel,
    PVPModel,
    multiplayer,
    playRecord_endless,
    playRecord_mission
}
