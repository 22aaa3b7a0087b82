// Stand-in for the game server (not part of the game): a plain server on loopback that answers each CH_* request with its HC_* reply and can keep what it stores in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using PB;
using ProtoBuf;

namespace BeldeVia.Server
{
    // Start(port) listens on 127.0.0.1 (port 0 picks a free one, see Port); Stop() closes everything.
    // With StateFile set, Start reads back what the server stored there, and each request that changes it writes it again.
    // Arena and resource-battle opponents are the stored players; the first player to join finds five resident rivals made from his own line-up.
    public class GameServer
    {
        private const int RivalCount = 5;
        private const int ListSize = 30;
        private const int NoData = (int)e_return_code.ret_db_nodata;

        private readonly object mLock = new object();
        private readonly Dictionary<string, ServerPlayer> mPlayers = new Dictionary<string, ServerPlayer>();
        private readonly List<ServerPlayer> mLadder = new List<ServerPlayer>();
        private readonly List<item_combat> mCombats = new List<item_combat>();
        private readonly List<res_item_combat> mResCombats = new List<res_item_combat>();
        private readonly List<TcpClient> mClients = new List<TcpClient>();
        private TcpListener mListener;
        private uint mNextDbId = 1;
        private uint mNextMailId = 1;
        private string mSaved;

        public int Port { get; private set; }

        public string StateFile;

        // What StateFile holds: the players, the arena ladder by player id, the combat records and the next ids.
        private class State
        {
            public List<ServerPlayer> Players;
            public List<string> Ladder;
            public List<item_combat> Combats;
            public List<res_item_combat> ResCombats;
            public uint NextDbId;
            public uint NextMailId;
        }

        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

        public void Start(int port)
        {
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
            Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
            if (StateFile != null && File.Exists(StateFile)) Load(File.ReadAllText(StateFile));
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            mListener.Stop();
            lock (mClients)
            {
                foreach (TcpClient client in mClients) client.Close();
                mClients.Clear();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = mListener.AcceptTcpClient();
                    lock (mClients) mClients.Add(client);
                    Thread thread = new Thread(() => Serve(client));
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        // One connection: a session is bound to a player by CH_PLAYER_LOGIN; any other request before it closes the connection.
        private void Serve(TcpClient client)
        {
            ServerPlayer player = null;
            try
            {
                NetworkStream stream = client.GetStream();
                MSG_CMD cmd;
                byte[] body;
                while (CPackageTransceiver.ReadFrame(stream, out cmd, out body))
                {
                    object reply;
                    lock (mLock)
                    {
                        reply = Handle(cmd, new MemoryStream(body), ref player);
                        Save();
                    }
                    if (reply == null) break;
                    byte[] frame = CPackageTransceiver.Pack(cmd + 1, reply);
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
            }
            client.Close();
            lock (mClients) mClients.Remove(client);
        }

        private void Load(string text)
        {
            State state = JsonSerializer.Deserialize<State>(text, Json);
            foreach (ServerPlayer x in state.Players) mPlayers[x.Id] = x;
            mLadder.AddRange(state.Ladder.Select(Find));
            mCombats.AddRange(state.Combats);
            mResCombats.AddRange(state.ResCombats);
            mNextDbId = state.NextDbId;
            mNextMailId = state.NextMailId;
            mSaved = text;
        }

        private void Save()
        {
            if (StateFile == null) return;
            State state = new State { Players = mPlayers.Values.ToList(), Ladder = mLadder.Select(x => x.Id).ToList(), Combats = mCombats, ResCombats = mResCombats, NextDbId = mNextDbId, NextMailId = mNextMailId };
            string text = JsonSerializer.Serialize(state, Json);
            if (text == mSaved) return;
            Directory.CreateDirectory(Path.GetDirectoryName(StateFile));
            File.WriteAllText(StateFile, text);
            mSaved = text;
        }

        private object Handle(MSG_CMD cmd, Stream body, ref ServerPlayer session)
        {
            if (cmd == MSG_CMD.CMD_CH_PLAYER_LOGIN) return Login(Serializer.Deserialize<CH_PLAYER_LOGIN>(body), ref session);
            return session == null ? null : Answer(cmd, body, session);
        }

        private object Answer(MSG_CMD cmd, Stream body, ServerPlayer p)
        {
            switch (cmd)
            {
                case MSG_CMD.CMD_CH_GET_PLAYER_DB:
                    return new HC_GET_PLAYER_DB { db_id = p.DbId, user_id = B(p.Id) };
                case MSG_CMD.CMD_CH_SET_PLAYER_DATA:
                    {
                        CH_SET_PLAYER_DATA msg = Serializer.Deserialize<CH_SET_PLAYER_DATA>(body);
                        p.Save = msg;
                        p.Gold = msg.gold;
                        p.Diamond = msg.diamond;
                        p.AchieveGold = msg.achieve_gold;
                        p.PvpGold = msg.pvp_gold;
                        return new HC_SET_PLAYER_DATA();
                    }
                case MSG_CMD.CMD_CH_GET_PLAYER_DATA:
                    {
                        if (p.Save == null) return new HC_GET_PLAYER_DATA { result = NoData };
                        HC_GET_PLAYER_DATA ret = Serializer.ChangeType<CH_SET_PLAYER_DATA, HC_GET_PLAYER_DATA>(p.Save);
                        ret.result = 0;
                        ret.gold = p.Gold;
                        ret.diamond = p.Diamond;
                        ret.achieve_gold = p.AchieveGold;
                        ret.pvp_gold = p.PvpGold;
                        return ret;
                    }
                case MSG_CMD.CMD_CH_AUTHEN:
                    return new HC_AUTHEN();
                case MSG_CMD.CMD_CH_PURCHASE:
                    {
                        CH_PURCHASE msg = Serializer.Deserialize<CH_PURCHASE>(body);
                        if (msg.data != null) p.Purchases.AddRange(msg.data.purchase);
                        return new HC_PURCHASE();
                    }
                case MSG_CMD.CMD_CH_UPDATE_BASE_ATTR:
                    {
                        CH_UPDATE_BASE_ATTR msg = Serializer.Deserialize<CH_UPDATE_BASE_ATTR>(body);
                        p.PvpGold += msg.pvp_gold;
                        if (p.Save != null) p.Save.pve_step = msg.pve_step;
                        return new HC_UPDATE_BASE_ATTR();
                    }
                case MSG_CMD.CMD_CH_UPDATE_DATA_ATTR:
                    {
                        CH_UPDATE_DATA_ATTR msg = Serializer.Deserialize<CH_UPDATE_DATA_ATTR>(body);
                        p.Gold += msg.gold;
                        p.Diamond += msg.diamond;
                        p.AchieveGold += msg.achieve_gold;
                        p.PvpGold += msg.pvp_gold;
                        return Totals(p);
                    }
                case MSG_CMD.CMD_CH_DATA_ACCOUNT:
                    return Totals(p);
                case MSG_CMD.CMD_CH_DATA_ACHIEVE:
                    {
                        CH_DATA_ACHIEVE msg = Serializer.Deserialize<CH_DATA_ACHIEVE>(body);
                        if (p.Save != null) p.Save.achieve = msg.data;
                        return Totals(p);
                    }
                case MSG_CMD.CMD_CH_DATA_GROWTH:
                    {
                        CH_DATA_GROWTH msg = Serializer.Deserialize<CH_DATA_GROWTH>(body);
                        if (p.Save != null) p.Save.growth = msg.data;
                        return Totals(p);
                    }
                case MSG_CMD.CMD_CH_UPDATE_PVP_DATA:
                    {
                        p.Pvp = Serializer.Deserialize<CH_UPDATE_PVP_DATA>(body).data;
                        p.Pvp.user_id = B(p.Id);
                        if (!mLadder.Contains(p))
                        {
                            if (mLadder.Count == 0) SeedArena(p);
                            mLadder.Add(p);
                            p.JoinWeek = Week();
                        }
                        return new HC_UPDATE_PVP_DATA { rank = mLadder.IndexOf(p) + 1 };
                    }
                case MSG_CMD.CMD_CH_GET_PVP_DATA:
                    {
                        HC_GET_PVP_DATA ret = new HC_GET_PVP_DATA();
                        int me = mLadder.IndexOf(p);
                        if (me < 0) return ret;
                        IEnumerable<ServerPlayer> near = mLadder.Where(x => x != p).OrderBy(x => Math.Abs(mLadder.IndexOf(x) - me + 0.5)).Take(4);
                        ret.enemy.AddRange(near.OrderBy(x => mLadder.IndexOf(x)).Select(ArenaEntry));
                        return ret;
                    }
                case MSG_CMD.CMD_CH_GET_PVP_RANK:
                    {
                        bool top = Serializer.Deserialize<CH_GET_PVP_RANK>(body).is_top;
                        HC_GET_PVP_RANK ret = new HC_GET_PVP_RANK();
                        ret.rank_list.AddRange(Page(mLadder, p, top).Select(ArenaEntry));
                        return ret;
                    }
                case MSG_CMD.CMD_CH_GET_COMBAT:
                    {
                        HC_GET_COMBAT ret = new HC_GET_COMBAT();
                        ret.combat_list.AddRange(mCombats.Where(c => S(c.user_id) == p.Id || S(c.enemy_user_id) == p.Id).Reverse().Take(ListSize));
                        if (ret.combat_list.Count == 0) ret.result = NoData;
                        return ret;
                    }
                case MSG_CMD.CMD_CH_PVP_END:
                    {
                        item_combat combat = Serializer.Deserialize<CH_PVP_END>(body).combat;
                        if (combat == null) return new HC_PVP_END();
                        combat.user_id = B(p.Id);
                        mCombats.Add(combat);
                        ServerPlayer enemy = Find(S(combat.enemy_user_id));
                        int me = mLadder.IndexOf(p), other = mLadder.IndexOf(enemy);
                        if (combat.is_win && me >= 0 && other >= 0 && other < me)
                        {
                            mLadder[me] = enemy;
                            mLadder[other] = p;
                        }
                        return new HC_PVP_END();
                    }
                case MSG_CMD.CMD_CH_PVP_SETTLEMENT:
                    {
                        int week = Week();
                        if (!mLadder.Contains(p) || p.JoinWeek >= week || p.ClaimWeek >= week) return new HC_PVP_SETTLEMENT { result = NoData };
                        p.ClaimWeek = week;
                        return new HC_PVP_SETTLEMENT { rank = mLadder.IndexOf(p) + 1 };
                    }
                case MSG_CMD.CMD_CH_PAY_GIFT:
                    {
                        HC_PAY_GIFT ret = new HC_PAY_GIFT { date = WeekRange(), desc = "Top up this week and collect a gift at each step" };
                        ret.purchase.AddRange(p.Purchases);
                        ret.pay.Add(PayGift(1, "Step 1: 5000 gold", 1, "1", 5000));
                        ret.pay.Add(PayGift(2, "Step 2: 100 diamonds", 10, "2", 100));
                        ret.pay.Add(PayGift(3, "Step 3: 500 diamonds", 50, "2", 500));
                        return ret;
                    }
                case MSG_CMD.CMD_CH_TIME_LIMIT_PURCHASE:
                    {
                        HC_TIME_LIMIT_PURCHASE ret = new HC_TIME_LIMIT_PURCHASE { date = WeekRange(), desc = "Offers of the week" };
                        ret.pay.Add(TimePay(1, "20000 gold for 100 diamonds", 100, 1, 50, 0, string.Empty, "1", 20000));
                        ret.pay.Add(TimePay(2, "Energy pack", 30, 1, 70, 1, string.Empty, "3", 50));
                        return ret;
                    }
                case MSG_CMD.CMD_CH_GET_MAIL:
                    {
                        int num = Serializer.Deserialize<CH_GET_MAIL>(body).num;
                        HC_GET_MAIL ret = new HC_GET_MAIL();
                        ret.mail.AddRange(Enumerable.Reverse(p.Mail).Take(num > 0 ? num : ListSize));
                        if (ret.mail.Count == 0) ret.result = NoData;
                        return ret;
                    }
                case MSG_CMD.CMD_CH_READ_MAIL:
                    {
                        List<uint> ids = Serializer.Deserialize<CH_READ_MAIL>(body).mail_id;
                        p.Mail.RemoveAll(m => ids.Contains(m.db_mail_id));
                        return new HC_READ_MAIL();
                    }
                case MSG_CMD.CMD_CH_JOIN_RES:
                    p.ResJoined = true;
                    return new HC_JOIN_RES { jifen = p.Jifen, num_win = p.Win, num_lost = p.Lost, rank = ResRank(p) };
                case MSG_CMD.CMD_CH_UPDATE_RES_DEFEND:
                    p.Defend = Serializer.Deserialize<CH_UPDATE_RES_DEFEND>(body).roles;
                    p.ResJoined = true;
                    return new HC_UPDATE_RES_DEFEND();
                case MSG_CMD.CMD_CH_START_RESCOMBAT:
                    {
                        if (!mPlayers.Values.Any(x => x != p && x.ResJoined && x.Defend.Count > 0)) SeedRes(p);
                        ServerPlayer enemy = mPlayers.Values.Where(x => x != p && x.ResJoined && x.Defend.Count > 0).OrderBy(x => Math.Abs(x.Jifen - p.Jifen)).FirstOrDefault();
                        return enemy == null ? new HC_START_RESCOMBAT { result = NoData } : ResMatch(enemy);
                    }
                case MSG_CMD.CMD_CH_REVENGE:
                    {
                        ServerPlayer enemy = Find(Serializer.Deserialize<CH_REVENGE>(body).user_id);
                        if (enemy == null || enemy.Defend.Count == 0) return new HC_REVENGE { result = NoData };
                        return Serializer.ChangeType<HC_START_RESCOMBAT, HC_REVENGE>(ResMatch(enemy));
                    }
                case MSG_CMD.CMD_CH_END_RESCOMBAT:
                    return EndResCombat(p, Serializer.Deserialize<CH_END_RESCOMBAT>(body));
                case MSG_CMD.CMD_CH_GET_RESCOMBAT_RECORD:
                    {
                        HC_GET_RESCOMBAT_RECORD ret = new HC_GET_RESCOMBAT_RECORD();
                        ret.combat.AddRange(mResCombats.Where(c => c.user_id == p.Id || c.enemy_user_id == p.Id).Reverse().Take(ListSize));
                        return ret;
                    }
                case MSG_CMD.CMD_CH_GET_RES_RANK:
                    {
                        bool top = Serializer.Deserialize<CH_GET_RES_RANK>(body).is_top;
                        List<ServerPlayer> board = mPlayers.Values.Where(x => x.ResJoined).OrderByDescending(x => x.Jifen).ToList();
                        HC_GET_RES_RANK ret = new HC_GET_RES_RANK();
                        foreach (ServerPlayer x in Page(board, p, top))
                        {
                            ret.rank.Add(new item_res_pvp { name = x.Name, nationality = x.Pvp != null ? S(x.Pvp.nationality) : string.Empty, level = x.Pvp != null ? x.Pvp.level : 1, rank = board.IndexOf(x) + 1, jifen = x.Jifen });
                        }
                        return ret;
                    }
            }
            return null;
        }

        private HC_PLAYER_LOGIN Login(CH_PLAYER_LOGIN msg, ref ServerPlayer p)
        {
            string password = msg.password ?? string.Empty;
            ServerPlayer player = Find(msg.user_id);
            if (string.IsNullOrEmpty(msg.user_id) || (player != null && player.Password != password))
            {
                return new HC_PLAYER_LOGIN { result = (int)e_return_code.ret_account_error };
            }
            if (player == null)
            {
                player = NewPlayer(msg.user_id);
                player.Password = password;
                item_mail mail = new item_mail { db_mail_id = mNextMailId++, title = "Welcome", text = "Welcome to the arena. Here is a gift to start with.", send_user_name = "Game server", send_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), gold = 1000, diamond = 50, power = 10, item = new data_item() };
                player.Mail.Add(mail);
            }
            p = player;
            return new HC_PLAYER_LOGIN();
        }

        private ServerPlayer NewPlayer(string id)
        {
            ServerPlayer player = new ServerPlayer { Id = id, DbId = mNextDbId++ };
            mPlayers[id] = player;
            return player;
        }

        private ServerPlayer Find(string id)
        {
            ServerPlayer player;
            return id != null && mPlayers.TryGetValue(id, out player) ? player : null;
        }

        private static HC_DATA_RET Totals(ServerPlayer p)
        {
            return new HC_DATA_RET { gold = p.Gold, diamond = p.Diamond, achieve_gold = p.AchieveGold, pvp_gold = p.PvpGold };
        }

        // Resident rivals, stored like players (they cannot log in), made from the line-up of the player who needs them.
        private ServerPlayer Rival(int i)
        {
            return Find("rival-" + i) ?? NewPlayer("rival-" + i);
        }

        private void SeedArena(ServerPlayer model)
        {
            for (int i = 1; i <= RivalCount; i++)
            {
                ServerPlayer rival = Rival(i);
                rival.Nick = "Rival " + i;
                rival.Pvp = Serializer.DeepClone(model.Pvp);
                rival.Pvp.user_id = B(rival.Id);
                rival.Pvp.name = B(rival.Nick);
                rival.JoinWeek = Week();
                mLadder.Add(rival);
            }
        }

        private void SeedRes(ServerPlayer model)
        {
            List<res_item_role> defend = model.Defend.Count > 0 ? model.Defend : RolesOf(model.Pvp);
            if (defend.Count == 0) return;
            for (int i = 1; i <= RivalCount; i++)
            {
                ServerPlayer rival = Rival(i);
                rival.Nick = "Rival " + i;
                rival.Defend = defend.Select(r => Serializer.DeepClone(r)).ToList();
                rival.ResJoined = true;
                rival.Jifen = 1100 - 50 * i;
            }
        }

        private static List<res_item_role> RolesOf(item_pvp pvp)
        {
            List<res_item_role> roles = new List<res_item_role>();
            if (pvp == null || pvp.role == null || pvp.weapon == null) return roles;
            string[] lv = S(pvp.role.lv).Split('-');
            int[] wlv = S(pvp.weapon.lv).Split('-').Select(int.Parse).ToArray();
            roles.Add(new res_item_role { role_id = S(pvp.role.id), role_lv = lv[0], skill_lv = lv[1], weapon_id = S(pvp.weapon.id), weapon_lv_attack = wlv[0], weapon_lv_maxmagazine = wlv[1], weapon_lv_shootdist = wlv[2], weapon_lv_buff = wlv[3], equipment = S(pvp.role.equip) });
            return roles;
        }

        private item_pvp ArenaEntry(ServerPlayer x)
        {
            item_pvp entry = Serializer.DeepClone(x.Pvp);
            entry.rank = mLadder.IndexOf(x) + 1;
            return entry;
        }

        private static IEnumerable<ServerPlayer> Page(List<ServerPlayer> board, ServerPlayer p, bool top)
        {
            return board.Skip(top ? 0 : Math.Max(0, board.IndexOf(p) - ListSize / 2)).Take(ListSize);
        }

        private int ResRank(ServerPlayer p)
        {
            return 1 + mPlayers.Values.Count(x => x != p && x.ResJoined && x.Jifen > p.Jifen);
        }

        private HC_START_RESCOMBAT ResMatch(ServerPlayer enemy)
        {
            HC_START_RESCOMBAT ret = new HC_START_RESCOMBAT { user_id = enemy.Id, jifen = enemy.Jifen, num_win = enemy.Win, num_lost = enemy.Lost, rank = ResRank(enemy) };
            ret.role_defend.AddRange(enemy.Defend);
            return ret;
        }

        private HC_END_RESCOMBAT EndResCombat(ServerPlayer p, CH_END_RESCOMBAT msg)
        {
            ServerPlayer enemy = Find(msg.enemy_user_id);
            int change = msg.is_win ? 30 : -Math.Min(15, p.Jifen);
            p.Jifen += change;
            if (msg.is_win) p.Win++; else p.Lost++;
            int enemyChange = 0;
            if (enemy != null)
            {
                enemyChange = msg.is_win ? -Math.Min(15, enemy.Jifen) : 30;
                enemy.Jifen += enemyChange;
                if (msg.is_win) enemy.Lost++; else enemy.Win++;
            }
            res_item_combat combat = new res_item_combat
            {
                user_id = p.Id, self_name = p.Name, self_jifen = p.Jifen, self_jifen_change = change, self_gold = msg.self_gold,
                enemy_user_id = msg.enemy_user_id, enemy_name = enemy != null ? enemy.Name : msg.enemy_name, enemy_jifen = enemy != null ? enemy.Jifen : msg.enemy_jifen,
                enemy_jifen_change = enemyChange, enemy_duanwei = msg.enemy_duanwei, is_active_attack = msg.is_active_attack, is_win = msg.is_win
            };
            combat.self_role.AddRange(msg.self_role);
            combat.enemy_role.AddRange(msg.enemy_role);
            mResCombats.Add(combat);
            int reward = msg.is_win ? 50 : 10;
            p.PvpGold += reward;
            return new HC_END_RESCOMBAT { jifen = p.Jifen, num_win = p.Win, pvp_gold = reward, rank = ResRank(p) };
        }

        private static item_pay PayGift(int id, string name, int money, string itemId, uint num)
        {
            item_pay pay = new item_pay { id = id, name = name, money = money };
            pay.gift.Add(new item_pay_gift { id = itemId, num = num });
            return pay;
        }

        private static item_time_pay TimePay(int id, string name, uint cost, int costType, int discount, int repeat, string sdk, string itemId, uint num)
        {
            item_time_pay pay = new item_time_pay { id = id, name = name, cost = cost, cost_type = costType, discount = discount, goods_type = 2, is_repeat = repeat, sdk_num = sdk };
            pay.gift.Add(new item_pay_gift { id = itemId, num = num });
            return pay;
        }

        // Weeks counted from Monday 2001-01-01; the activity dates are this week's Monday and Sunday.
        private static int Week()
        {
            return (int)((DateTime.Today - new DateTime(2001, 1, 1)).TotalDays / 7);
        }

        private static string WeekRange()
        {
            DateTime monday = new DateTime(2001, 1, 1).AddDays(Week() * 7);
            return monday.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture) + "-" + monday.AddDays(6).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        }

        private static byte[] B(string s)
        {
            return PB.Helper.ConvertStringToByteArrayForProtocolBuffer(s);
        }

        private static string S(byte[] b)
        {
            return PB.Helper.ConvertByteArrayToStringForProtocolBuffer(b);
        }
    }
}
