// Stand-in for the GameSparks service: the connection handshake, device sign-in, logged events and leaderboards, kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Server
{
    public static class GameSparksServer
    {
        public const string URL = "inproc://gamesparks";
        const string FILE_NAME = "GameSparksServer.json";

        public class Connection
        {
            internal Action<string> mToClient;
            internal Action mDrop;
            internal string mNonce;
            internal bool mTrusted;
            internal string mUserId;
        }

        static Dictionary<string, object> sPlayers;   // deviceId -> { userId, displayName }
        static List<object> sEntries;                 // rows: board, userId, LEVEL, NAME, MOVES|TIME|SCORE, SCORE, ICONID, when
        static long sClock;                           // order of logging: the earlier of equal results ranks first

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

        // Greets a new connection with a nonce that the client must answer with its HMAC.
        public static Connection Connect(Action<string> toClient, Action drop)
        {
            Connection c = new Connection();
            c.mToClient = toClient;
            c.mDrop = drop;
            c.mNonce = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
            Reply(c, new Dictionary<string, object> { { "@class", ".AuthenticatedConnectResponse" }, { "nonce", c.mNonce } });
            return c;
        }

        public static void Receive(Connection c, string message)
        {
            GSData req = new GSData(GSJson.Read(message));
            Dictionary<string, object> reply;
            if (!c.mTrusted)
            {
                c.mTrusted = req.GetString("@class") == ".AuthenticatedConnectRequest"
                    && req.GetString("hmac") == GameSparksUtil.MakeHmac(c.mNonce, GS.Secret);
                reply = c.mTrusted ? new Dictionary<string, object>() : Error("hmac", "INVALID");
                reply["@class"] = ".AuthenticatedConnectResponse";
                Reply(c, reply);
                if (!c.mTrusted) c.mDrop();
                return;
            }
            Load();
            switch (req.GetString("@class"))
            {
                case ".DeviceAuthenticationRequest": reply = Authenticate(c, req); break;
                case ".LogEventRequest": reply = LogEvent(c, req); break;
                // Every challenge event is refused as an invalid challengeInstanceId, since this
                // stub keeps no challenges; the real service logs the event against the challenge
                // instance it names.
                case ".LogChallengeEventRequest": reply = c.mUserId == null ? NotSignedIn() : Error("challengeInstanceId", "INVALID"); break;
                case ".LeaderboardDataRequest": reply = Board(c, req, false); break;
                case ".AroundMeLeaderboardRequest": reply = Board(c, req, true); break;
                default: reply = Error("@class", "UNKNOWN"); break;
            }
            if (!reply.ContainsKey("@class")) reply["@class"] = (req.GetString("@class") ?? "").Replace("Request", "Response");
            reply["requestId"] = req.GetString("requestId");
            Reply(c, reply);
        }

        static void Reply(Connection c, Dictionary<string, object> message)
        {
            c.mToClient(GSJson.Write(message));
        }

        static Dictionary<string, object> Error(string field, string code)
        {
            return new Dictionary<string, object> { { "error", new Dictionary<string, object> { { field, code } } } };
        }

        static Dictionary<string, object> NotSignedIn() { return Error("authentication", "NOTAUTHORIZED"); }

        static Dictionary<string, object> Authenticate(Connection c, GSData req)
        {
            string deviceId = req.GetString("deviceId");
            if (string.IsNullOrEmpty(deviceId)) return Error("deviceId", "REQUIRED");
            bool isNew = !sPlayers.ContainsKey(deviceId);
            if (isNew)
            {
                byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(deviceId));
                // A new userId is the first 12 bytes of the device id's SHA-256 as 24 lowercase
                // hex digits, so it depends on the device id alone, unlike the ids the real
                // service generates for new players.
                sPlayers[deviceId] = new Dictionary<string, object> { { "userId", Convert.ToHexString(hash, 0, 12).ToLowerInvariant() }, { "displayName", "" } };
            }
            Dictionary<string, object> player = (Dictionary<string, object>)sPlayers[deviceId];
            string displayName = req.GetString("displayName");
            if (!string.IsNullOrEmpty(displayName)) player["displayName"] = displayName;
            Save();
            c.mUserId = (string)player["userId"];
            return new Dictionary<string, object>
            {
                { "@class", ".AuthenticationResponse" }, { "userId", c.mUserId },
                { "displayName", player["displayName"] }, { "newPlayer", isNew }
            };
        }

        // The field that a board ranks by, or null for a board that does not exist.
        static string RankField(string board)
        {
            switch (board)
            {
                case "LEADERBOARD_MOVES": return "MOVES";
                case "LEADERBOARD_TIMES": return "TIME";
                case "LEADERBOARD_SCORES": return "SCORE";
                default: return null;
            }
        }

        // Negative when a ranks above b: fewer moves, shorter time, higher score; then the earlier logged.
        static int Compare(string field, Dictionary<string, object> a, Dictionary<string, object> b)
        {
            int byValue = Num(a, field).CompareTo(Num(b, field));
            if (field == "SCORE") byValue = -byValue;
            return byValue != 0 ? byValue : Num(a, "when").CompareTo(Num(b, "when"));
        }

        static long Num(Dictionary<string, object> row, string field)
        {
            return new GSData(row).GetNumber(field) ?? 0;
        }

        static Dictionary<string, object> LogEvent(Connection c, GSData req)
        {
            if (c.mUserId == null) return NotSignedIn();
            string board = req.GetString("eventKey");
            string field = RankField(board);
            if (field == null) return Error("eventKey", "INVALID");
            if (req.GetNumber("LEVEL") == null) return Error("LEVEL", "REQUIRED");
            if (req.GetNumber(field) == null) return Error(field, "REQUIRED");

            Dictionary<string, object> row = new Dictionary<string, object>(req.BaseData);
            row.Remove("@class");
            row.Remove("eventKey");
            row.Remove("requestId");
            row["board"] = board;
            row["userId"] = c.mUserId;
            row["when"] = ++sClock;
            if (req.GetString("NAME") == null) row["NAME"] = "";

            int old = sEntries.FindIndex((e) => Same((Dictionary<string, object>)e, board, row));
            if (old < 0)
            {
                sEntries.Add(row);
            }
            else if (Compare(field, row, (Dictionary<string, object>)sEntries[old]) < 0)
            {
                sEntries[old] = row;
            }
            Save();
            return new Dictionary<string, object> { { "@class", ".LogEventResponse" } };
        }

        static bool Same(Dictionary<string, object> e, string board, Dictionary<string, object> row)
        {
            return (string)e["board"] == board && (string)e["userId"] == (string)row["userId"] && Num(e, "LEVEL") == Num(row, "LEVEL");
        }

        // Short codes: BOARD (every level) or BOARD.LEVEL.n, which exists once a result was logged on level n.
        static Dictionary<string, object> Board(Connection c, GSData req, bool aroundMe)
        {
            if (c.mUserId == null) return NotSignedIn();
            string code = req.GetString("leaderboardShortCode") ?? "";
            string[] parts = code.Split('.');
            string field = RankField(parts[0]);
            long level = 0;
            bool byLevel = parts.Length == 3 && parts[1] == "LEVEL" && long.TryParse(parts[2], out level);
            if (field == null || !(parts.Length == 1 || byLevel)) return Error("leaderboardShortCode", "INVALID");
            long? count = req.GetNumber("entryCount");
            if (count == null || count < 1) return Error("entryCount", "REQUIRED");

            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            foreach (Dictionary<string, object> e in sEntries)
            {
                if ((string)e["board"] == parts[0] && (!byLevel || Num(e, "LEVEL") == level)) rows.Add(e);
            }
            if (byLevel && rows.Count == 0) return Error("leaderboardShortCode", "INVALID");
            rows.Sort((a, b) => Compare(field, a, b));

            int first = (int)Math.Max(0, req.GetNumber("offset") ?? 0);
            if (aroundMe)
            {
                int mine = rows.FindIndex((e) => (string)e["userId"] == c.mUserId);
                first = mine < 0 ? rows.Count : (int)Math.Max(0, Math.Min(mine - count.Value / 2, rows.Count - count.Value));
            }
            List<object> data = new List<object>();
            for (int i = first; i < rows.Count && data.Count < count; ++i)
            {
                Dictionary<string, object> row = new Dictionary<string, object>(rows[i]);
                row.Remove("board");
                row.Remove("when");
                int rank = i + 1;
                while (rank > 1 && Num(rows[rank - 2], field) == Num(rows[i], field)) --rank;
                row["rank"] = (long)rank;
                data.Add(row);
            }
            return new Dictionary<string, object> { { "leaderboardShortCode", code }, { "data", data } };
        }

        static void Load()
        {
            if (sPlayers != null) return;
            sPlayers = new Dictionary<string, object>();
            sEntries = new List<object>();
            if (!File.Exists(FilePath)) return;
            GSData saved = new GSData(GSJson.Read(File.ReadAllText(FilePath)));
            sPlayers = saved.BaseData.GetValueOrDefault("players") as Dictionary<string, object> ?? sPlayers;
            sEntries = saved.BaseData.GetValueOrDefault("entries") as List<object> ?? sEntries;
            sClock = saved.GetNumber("clock") ?? 0;
        }

        static void Save()
        {
            Dictionary<string, object> saved = new Dictionary<string, object>
            {
                { "players", sPlayers }, { "entries", sEntries }, { "clock", sClock }
            };
            File.WriteAllText(FilePath, GSJson.Write(saved));
        }
    }
}
