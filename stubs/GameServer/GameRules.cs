/*
 * The game server stand-in's answers: one method a request MC, computed from the request and the
 * player records, with the fields the client's *Net classes read. Spends beyond the balance are
 * refused (Code 1). Pushes: 28 daily crown rewards at the first login of a day that has some, 38 the
 * PVP result to both players, 48 a new endless or level first place to everyone online. A PVP player
 * waits until another bets the same. What it keeps (records, level holders, replay files) is a plain
 * JSON file, read at start and written when it changes; with no file, memory only. The amounts below
 * are the stand-in's own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Session = GameServerHost.Session;

public class GameRules
{
    const int NewPlayerDiamonds = 20, NewPlayerStamina = 30, SignAward = 5, ShareAward = 5, AdAward = 5;
    const int LevelTopAward = 5, DailyLevelCrownAward = 2, DailyRankTopAward = 10;

    static readonly JsonSerializerOptions fileOptions = new JsonSerializerOptions { IncludeFields = true };

    public IEnumerable<PlayerRecord> Players { get { lock (this) return players.Values.ToList(); } }
    readonly Dictionary<string, PlayerRecord> players;
    /// <summary>Each level's first place (key as PlayerRecord.levels'): player ID and time.</summary>
    readonly Dictionary<string, Holder> holders;
    /// <summary>Replay files uploaded over HTTP, by file name.</summary>
    readonly Dictionary<string, byte[]> replayFiles;
    readonly List<Session> online = new List<Session>();
    readonly List<PvpEntry> waiting = new List<PvpEntry>();
    readonly Dictionary<Session, List<PvpEntry>> matches = new Dictionary<Session, List<PvpEntry>>();
    readonly string file;
    string saved;

    static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

    public GameRules(string file)
    {
        this.file = file;
        saved = file != null && File.Exists(file) ? File.ReadAllText(file) : null;
        Kept kept = saved == null ? new Kept() : JsonSerializer.Deserialize<Kept>(saved, fileOptions);
        (players, holders, replayFiles) = (kept.players, kept.holders, kept.replayFiles);
    }

    public void Upload(string name, byte[] data)
    {
        lock (this) replayFiles[name] = data;
        Save();
    }

    public byte[] Download(string name)
    {
        lock (this) return replayFiles.GetValueOrDefault(name);
    }

    /// <summary>Writes what it keeps to its file when that has changed.</summary>
    public void Save()
    {
        lock (this)
        {
            if (file == null) return;
            string text = JsonSerializer.Serialize(new Kept { players = players, holders = holders, replayFiles = replayFiles }, fileOptions);
            if (text != saved) File.WriteAllText(file, saved = text);
        }
    }

    public JsonObject Handle(Session s, int mc, JsonObject m)
    {
        lock (this)
        {
            if (mc == 0) return Code(0);
            if (mc == 1) return Login(s, m);
            PlayerRecord p = s.player;
            if (p == null) return Code(1);
            switch (mc)
            {
                case 3: return Settle(p, m);
                case 10: return Ranking(p);
                case 17: return Code(p.Spend(Int(m, "cost")) ? 0 : 1);
                case 18: p.replays[Str(m, "gameModel")] = m; return Code(0);
                case 19: return Replay(m);
                case 20: case 46: return LevelResult(p, mc == 20 ? 0 : 1, m);
                case 21: case 47: return LevelData(p, mc == 21 ? 0 : 1);
                case 22: return LevelHolder(Int(m, "missionID"));
                case 23: return Code(p.Spend(Int(m, "costDiamond")) ? 0 : 1);
                case 24: return Info(p, false);
                case 25: online.Remove(s); p.loggedIn = false; s.player = null; return Code(0);
                case 26: return Parts("skins", "skinID", p.skins);
                case 27: return Unlock(p, p.skins, Int(m, "skinID"), m);
                case 30: return Parts("headIcon", "headIconID", p.headIcons);
                case 31: return Unlock(p, p.headIcons, Int(m, "headIconID"), m);
                case 32: return Parts("trailData", "trailID", p.trails);
                case 33: return Unlock(p, p.trails, Int(m, "trailID"), m);
                case 34: p.headIcon = Int(m, "headIconID").ToString(); return Code(0);
                case 35: return StartMatching(s, m);
                case 36: waiting.RemoveAll(e => e.session == s); return Code(0);
                case 37: if (matches.ContainsKey(s)) matches[s].Find(e => e.session == s).ad = Str(m, "isPlayAD") == "true"; return Code(0);
                case 38: return PvpComplete(s, m);
                case 39: if (p.signDate == Today) return Code(1); p.signDate = Today; p.diamonds += SignAward; return Code(0);
                case 40: if (p.shareDate == Today) return Code(1); p.shareDate = Today; p.diamonds += ShareAward; return Award(ShareAward);
                case 41: if (!p.Spend(Int(m, "cost"))) return Code(1); p.stamina += Int(m, "StaminaNumber"); return Code(0);
                case 42: return Code(1); // the billing stand-in never pays, so no receipt is valid
                case 43: p.diamonds += AdAward; return Award(AdAward);
            }
            return Code(1);
        }
    }

    public void Left(Session s)
    {
        lock (this)
        {
            online.Remove(s);
            waiting.RemoveAll(e => e.session == s);
        }
    }

    JsonObject Login(Session s, JsonObject m)
    {
        PlayerRecord p;
        bool register = !players.TryGetValue(Str(m, "ID"), out p);
        if (register)
        {
            p = new PlayerRecord { ID = Str(m, "ID"), registerDate = Today, diamonds = NewPlayerDiamonds, stamina = NewPlayerStamina };
            players[p.ID] = p;
        }
        if (Str(m, "nickName") != string.Empty) p.nickName = Str(m, "nickName");
        s.player = p;
        p.loggedIn = true;
        if (!online.Contains(s)) online.Add(s);
        s.Reply(1, Info(p, register));
        int levelAward = holders.Values.Count(h => h.ID == p.ID) * DailyLevelCrownAward;
        int rankAward = Top() == p ? DailyRankTopAward : 0;
        if (p.rewardDate != Today && levelAward + rankAward > 0)
        {
            p.rewardDate = Today;
            p.diamonds += levelAward + rankAward;
            s.Send(28, new JsonObject { ["levelAward"] = levelAward, ["rankAward"] = rankAward });
        }
        return null;
    }

    JsonObject Info(PlayerRecord p, bool register)
    {
        return new JsonObject
        {
            ["Code"] = 0, ["ID"] = p.ID, ["nickName"] = p.nickName, ["highScore"] = p.highScore, ["coinNumber"] = p.coins,
            ["diamondNumber"] = p.diamonds, ["IsShare"] = p.shareDate == Today, ["SignAward"] = p.signDate == Today ? -1 : SignAward,
            ["headIcon"] = p.headIcon, ["RegisterData"] = p.registerDate, ["isRegister"] = register
        };
    }

    JsonObject Settle(PlayerRecord p, JsonObject m)
    {
        p.coins += Int(m, "getCoinNum");
        p.diamonds += Int(m, "getDiamondNum") + Int(m, "madRunAward");
        PlayerRecord oldTop = Top();
        p.highScore = Math.Max(p.highScore, Int(m, "highScore"));
        if (Top() == p && oldTop != p)
        {
            Notice(p, oldTop, new JsonObject { ["noticeType"] = 1, ["rank"] = 1, ["Score"] = p.highScore });
        }
        return Code(0);
    }

    PlayerRecord Top()
    {
        return players.Values.Where(p => p.highScore > 0).OrderByDescending(p => p.highScore).FirstOrDefault();
    }

    void Notice(PlayerRecord p, PlayerRecord old, JsonObject notice)
    {
        foreach (Session s in online)
        {
            JsonObject copy = (JsonObject)notice.DeepClone();
            copy["ID"] = p.ID;
            copy["playerNickName"] = p.nickName;
            copy["OldPlayerID"] = old == null ? string.Empty : old.ID;
            s.Send(48, copy);
        }
    }

    JsonObject Ranking(PlayerRecord self)
    {
        List<PlayerRecord> sorted = players.Values.OrderByDescending(p => p.highScore).ToList();
        Func<PlayerRecord, JsonObject> row = p => new JsonObject
        {
            ["ID"] = p.ID, ["nickName"] = p.nickName, ["highScore"] = p.highScore, ["rank"] = sorted.IndexOf(p) + 1, ["headIcon"] = p.headIcon
        };
        return new JsonObject
        {
            ["Code"] = 0, ["GlobalRank"] = new JsonArray(sorted.Take(50).Select(row).ToArray()),
            ["FriendRank"] = new JsonArray(row(self)), ["selfRank"] = row(self)
        };
    }

    JsonObject Replay(JsonObject m)
    {
        PlayerRecord p;
        JsonObject replay;
        if (!players.TryGetValue(Str(m, "ID"), out p) || !p.replays.TryGetValue(Str(m, "gameModel"), out replay)) return Code(1);
        JsonObject reply = (JsonObject)replay.DeepClone();
        reply["Code"] = 0;
        return reply;
    }

    JsonObject LevelResult(PlayerRecord p, int map, JsonObject m)
    {
        int id = Int(m, "missionID"), time = Int(m, "timeCost");
        string key = map + ":" + id;
        PlayerRecord.LevelRecord level;
        if (!p.levels.TryGetValue(key, out level)) p.levels[key] = level = new PlayerRecord.LevelRecord { missionID = id, timeCost = time };
        level.star = Math.Max(level.star, Int(m, "star"));
        level.timeCost = Math.Min(level.timeCost, time);
        Holder holder;
        bool held = holders.TryGetValue(key, out holder);
        int award = 0;
        if (!held || time < holder.timeCost)
        {
            holders[key] = new Holder { ID = p.ID, timeCost = time };
            if (!held || holder.ID != p.ID)
            {
                award = LevelTopAward;
                p.diamonds += award;
                Notice(p, held ? players[holder.ID] : null, new JsonObject { ["noticeType"] = 2, ["missionType"] = map, ["missionID"] = id, ["time"] = time });
            }
        }
        return new JsonObject { ["Code"] = 0, ["awardDiamond"] = award };
    }

    JsonObject LevelData(PlayerRecord p, int map)
    {
        IEnumerable<JsonNode> rows = p.levels.Where(l => l.Key.StartsWith(map + ":")).Select(l => (JsonNode)new JsonObject
        {
            ["missionID"] = l.Value.missionID, ["isPass"] = true, ["star"] = l.Value.star, ["timeCost"] = l.Value.timeCost
        });
        return new JsonObject { ["Code"] = 0, ["missionData"] = new JsonArray(rows.ToArray()) };
    }

    JsonObject LevelHolder(int missionID)
    {
        Holder holder;
        if (!holders.TryGetValue("0:" + missionID, out holder)) return Code(0);
        PlayerRecord p = players[holder.ID];
        JsonObject player = new JsonObject { ["ID"] = p.ID, ["nickName"] = p.nickName, ["headIcon"] = p.headIcon, ["timeCost"] = holder.timeCost };
        return new JsonObject { ["Code"] = 0, ["highScorePlayer"] = player };
    }

    JsonObject Parts(string listKey, string idKey, List<int> ids)
    {
        return new JsonObject { ["Code"] = 0, [listKey] = new JsonArray(ids.Select(id => (JsonNode)new JsonObject { [idKey] = id }).ToArray()) };
    }

    JsonObject Unlock(PlayerRecord p, List<int> ids, int id, JsonObject m)
    {
        if (ids.Contains(id)) return Code(0);
        if (!p.Spend(Int(m, "cost"), Int(m, "currencyType") == 2)) return Code(1);
        ids.Add(id);
        return Code(0);
    }

    JsonObject StartMatching(Session s, JsonObject m)
    {
        PvpEntry me = new PvpEntry { session = s, player = s.player, skin = Int(m, "SkinID"), bet = Int(m, "bet") };
        if (me.bet > s.player.diamonds) return Code(1);
        waiting.RemoveAll(e => e.session == s);
        PvpEntry other = waiting.Find(e => e.bet == me.bet);
        if (other != null)
        {
            waiting.Remove(other);
            BeginMatch(new List<PvpEntry> { other, me });
            return null;
        }
        waiting.Add(me);
        return null;
    }

    void BeginMatch(List<PvpEntry> match)
    {
        foreach (PvpEntry e in match)
        {
            matches[e.session] = match;
            PvpEntry other = match.Find(o => o != e);
            e.session.Reply(35, new JsonObject { ["Code"] = 0, ["matchData"] = new JsonArray(other.Json(false)) });
        }
    }

    JsonObject PvpComplete(Session s, JsonObject m)
    {
        List<PvpEntry> match;
        if (!matches.TryGetValue(s, out match)) return Code(1);
        match.Find(e => e.session == s).score = Int(m, "highScore");
        if (match.Any(e => e.score == null)) return PvpResult(match, false);
        int best = match.Max(e => e.score.Value);
        bool draw = match.All(e => e.score == best);
        foreach (PvpEntry e in match)
        {
            e.award = draw ? 0 : e.score == best ? (int)(2 * e.bet * 0.9f * (e.ad ? 1.5f : 1f)) : -e.bet;
            e.player.diamonds = Math.Max(0, e.player.diamonds + e.award);
            matches.Remove(e.session);
        }
        foreach (PvpEntry e in match.Where(e => e.session != s)) e.session.Reply(38, PvpResult(match, true));
        return PvpResult(match, true);
    }

    JsonObject PvpResult(List<PvpEntry> match, bool final)
    {
        return new JsonObject { ["Code"] = 0, ["PVPInfo"] = new JsonArray(match.Select(e => (JsonNode)e.Json(final)).ToArray()) };
    }

    JsonObject Award(int diamonds)
    {
        return new JsonObject { ["Code"] = 0, ["AwardDiamond"] = diamonds };
    }

    static JsonObject Code(int code)
    {
        return new JsonObject { ["Code"] = code };
    }

    static string Str(JsonObject m, string key)
    {
        return m[key] == null ? string.Empty : m[key].ToString();
    }

    static int Int(JsonObject m, string key)
    {
        return m[key] == null ? 0 : (int)double.Parse(m[key].ToString(), CultureInfo.InvariantCulture);
    }

    class Kept
    {
        public Dictionary<string, PlayerRecord> players = new Dictionary<string, PlayerRecord>();
        public Dictionary<string, Holder> holders = new Dictionary<string, Holder>();
        public Dictionary<string, byte[]> replayFiles = new Dictionary<string, byte[]>();
    }

    class Holder
    {
        public string ID;
        public int timeCost;
    }

    class PvpEntry
    {
        public Session session;
        public PlayerRecord player;
        public int skin, bet, award;
        public bool ad;
        public int? score;

        public JsonObject Json(bool final)
        {
            JsonObject json = new JsonObject { ["ID"] = player.ID, ["nickName"] = player.nickName, ["headIcon"] = player.headIcon, ["SkinID"] = skin };
            if (score != null) json["highScore"] = score.Value;
            if (final) json["AwardDiamond"] = award;
            return json;
        }
    }
}
