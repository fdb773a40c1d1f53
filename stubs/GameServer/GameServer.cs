// A plain stand-in of the game server (a console program on port 8200), not the real server.
// It speaks the game's '<...>' protocol over TCP on 127.0.0.1 and ::1 and keeps players in memory.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        private class Player { public string Name = "", Country = ""; public int Level; public long Stamp; }

        private class Conn
        {
            public TcpClient Client; public NetworkStream Stream; public int No;
            public bool Verified; public string Key2; public string Id;
            public string Name, Country; public int? Level;
        }

        private readonly int mPort, mVersion;
        private readonly object mLock = new object();
        private readonly Dictionary<string, Player> mPlayers = new Dictionary<string, Player>();
        private readonly List<Conn> mConns = new List<Conn>();
        private readonly List<TcpListener> mListeners = new List<TcpListener>();
        private long mStamp, mConnNo;

        public Server(int port, int version) { mPort = port; mVersion = version; }

        public void Start()
        {
            foreach (IPAddress ip in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
            {
                TcpListener l = new TcpListener(ip, mPort);
                try { l.Start(); }
                catch (SocketException e)
                {
                    // No IPv6 on this machine is tolerated; a busy IPv4 port is not.
                    if (ip.AddressFamily == AddressFamily.InterNetwork) { Stop(); throw; }
                    Log("cannot listen on [" + ip + "]:" + mPort + ": " + e.Message);
                    continue;
                }
                lock (mLock) mListeners.Add(l);
                new Thread(() => AcceptLoop(l)) { IsBackground = true }.Start();
            }
        }

        public void Stop()
        {
            List<TcpListener> ls; List<Conn> cs;
            lock (mLock) { ls = new List<TcpListener>(mListeners); cs = new List<Conn>(mConns); mListeners.Clear(); mConns.Clear(); }
            foreach (TcpListener l in ls) l.Stop();
            foreach (Conn c in cs) c.Client.Close();
        }

        private void AcceptLoop(TcpListener l)
        {
            while (true)
            {
                TcpClient client;
                try { client = l.AcceptTcpClient(); } catch (Exception) { return; }
                Conn c = new Conn { Client = client, Stream = client.GetStream(), No = (int)Interlocked.Increment(ref mConnNo) };
                lock (mLock)
                {
                    if (!mListeners.Contains(l)) { client.Close(); return; }
                    mConns.Add(c);
                }
                new Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }

        private void Serve(Conn c)
        {
            try
            {
                Log("#" + c.No + " connected from " + c.Client.Client.RemoteEndPoint);
                string key = MakeKey();
                Send(c, "<SS|" + key + ">");
                Decoder dec = Encoding.UTF8.GetDecoder();
                byte[] buf = new byte[4096]; char[] chars = new char[4097];
                StringBuilder pending = new StringBuilder();
                while (true)
                {
                    int n = c.Stream.Read(buf, 0, buf.Length);
                    if (n <= 0) break;
                    pending.Append(chars, 0, dec.GetChars(buf, 0, n, chars, 0));
                    if (!c.Verified)
                    {
                        if (pending.Length < 200) continue;
                        string block = pending.ToString(0, 200);
                        pending.Remove(0, 200);
                        if (!CheckBlock(block, key)) { Log("#" + c.No + " recv wrong verify answer, closing"); break; }
                        int online;
                        lock (mLock) { c.Verified = true; online = mConns.FindAll(x => x.Verified).Count; }
                        Log("#" + c.No + " recv right verify answer");
                        Send(c, "<S0|" + DateTime.Now.ToString("yyyyMMdd") + ">");
                        Send(c, "<SI|2>");
                        Send(c, "<SP|" + online + ">");
                    }
                    int end;
                    while ((end = IndexOf(pending, '>')) >= 0)
                    {
                        string msg = pending.ToString(0, end + 1);
                        pending.Remove(0, end + 1);
                        int start = msg.IndexOf('<');
                        if (start >= 0) Handle(c, msg.Substring(start));
                    }
                    if (pending.Length > 65536) { Log("#" + c.No + " unframed data too long, closing"); break; }
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is SocketException || e is ObjectDisposedException) { }
            catch (Exception e) { Log("#" + c.No + " error: " + e.Message); }
            lock (mLock) mConns.Remove(c);
            c.Client.Close();
            Log("#" + c.No + " closed");
        }

        private void Handle(Conn c, string msg)
        {
            Log("#" + c.No + " recv " + Short(msg));
            if (msg.Length < 3 || msg[1] != 'S') return;
            string arg = msg.Length > 4 && msg[3] == '|' ? msg.Substring(4, msg.Length - 5) : "";
            switch (msg[2])
            {
                case '1': lock (mLock) { c.Name = Clean(arg); Sync(c); } break;
                case '2': lock (mLock) { c.Country = Clean(arg); Sync(c); } break;
                case '5': lock (mLock) { c.Id = arg; Sync(c); } break;
                case '3':
                    string key2 = MakeKey();
                    lock (mLock) c.Key2 = key2;
                    Send(c, "<SD|" + key2 + ">");
                    break;
                case '4':
                    int ver;
                    if (int.TryParse(arg, out ver) && ver < mVersion) Send(c, "<SU>");
                    break;
                case 'D':
                    string k2; lock (mLock) k2 = c.Key2;
                    int level;
                    if (k2 == null || arg.Length <= 200 || !CheckBlock(arg.Substring(0, 200), k2)
                        || !int.TryParse(arg.Substring(200), out level))
                    { Log("#" + c.No + " wrong SD answer, ignored"); break; }
                    int rank;
                    lock (mLock) { c.Level = level; Sync(c); rank = RankOf(c); }
                    Send(c, "<SM|" + rank + ">");
                    break;
                case 'A':
                    StringBuilder sb = new StringBuilder("<SL");
                    lock (mLock) foreach (Player p in Ranked()) sb.Append('|').Append(p.Name).Append('|').Append(p.Country).Append('|').Append(p.Level);
                    if (sb.Length > 3) Send(c, sb.Append('>').ToString());
                    break;
            }
        }

        // Called under mLock: copies what this connection knows into its player record once the id is known.
        private void Sync(Conn c)
        {
            if (c.Id == null) return;
            Player p;
            if (!mPlayers.TryGetValue(c.Id, out p)) { p = new Player { Stamp = ++mStamp }; mPlayers[c.Id] = p; }
            if (c.Name != null) p.Name = c.Name;
            if (c.Country != null) p.Country = c.Country;
            if (c.Level.HasValue && c.Level.Value != p.Level) { p.Level = c.Level.Value; p.Stamp = ++mStamp; }
        }

        // Called under mLock: level descending, ties by who was heard at that level first.
        private List<Player> Ranked()
        {
            List<Player> list = new List<Player>(mPlayers.Values);
            list.Sort((a, b) => a.Level != b.Level ? b.Level.CompareTo(a.Level) : a.Stamp.CompareTo(b.Stamp));
            return list;
        }

        private int RankOf(Conn c)
        {
            if (c.Id != null) return Ranked().IndexOf(mPlayers[c.Id]) + 1;
            int above = 0; // no id yet: placed after every known player at or above its level
            foreach (Player p in mPlayers.Values) if (p.Level >= c.Level.Value) above++;
            return above + 1;
        }

        private static string Clean(string s) { return s.Replace("|", "/").Replace("<", "(").Replace(">", ")"); }

        private static int IndexOf(StringBuilder sb, char ch)
        {
            for (int i = 0; i < sb.Length; i++) if (sb[i] == ch) return i;
            return -1;
        }

        // 50 random letters; position 4 holds 'A'+t, and t+7, t+13, t+29, t+34 hold 'A'+digit.
        private static string MakeKey()
        {
            char[] k = new char[50];
            for (int i = 0; i < 50; i++) k[i] = (char)('A' + Random.Shared.Next(26));
            int t = Random.Shared.Next(16);
            k[4] = (char)('A' + t);
            foreach (int off in new[] { 7, 13, 29, 34 }) k[t + off] = (char)('A' + Random.Shared.Next(10));
            return new string(k);
        }

        // The game's answer puts each key digit, raised by 20, at 79+n, 48+n, 147+n and 113+n (n = last digit).
        private static bool CheckBlock(string block, string key)
        {
            int t = key[4] - 'A';
            int d0 = key[t + 7] - 'A', d1 = key[t + 13] - 'A', d2 = key[t + 29] - 'A', d3 = key[t + 34] - 'A';
            int n = d3;
            return block.Length == 200 && block[79 + n] == '0' + d0 + 20 && block[48 + n] == '0' + d1 + 20
                && block[147 + n] == '0' + d2 + 20 && block[113 + n] == '0' + d3 + 20;
        }

        private void Send(Conn c, string msg)
        {
            byte[] data = Encoding.UTF8.GetBytes(msg);
            lock (c) c.Stream.Write(data, 0, data.Length);
            Log("#" + c.No + " send " + Short(msg));
        }

        private static void Log(string line) { Console.WriteLine(line); }

        // A long message, such as a 200-character verify block, is logged by its start and length.
        private static string Short(string msg) { return msg.Length > 60 ? msg.Substring(0, 60) + "...(" + msg.Length + " chars)" : msg; }
    }

    public class Program
    {
        static void Main(string[] args)
        {
            int version = 1;
            if (args.Length > 0 && !int.TryParse(args[0], out version)) version = 1;
            Server server = new Server(8200, version);
            server.Start();
            Console.WriteLine("game server stand-in listening on 8200, version " + version);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
