// Stands in for the game's PHP server (login.php, getwin.php, set.php, ...): a plain in-memory stand-in on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer {
	// One player's row; a new account starts with the shots Setgold gives a first login.
	public class Account {
		public string Password;
		public string Nick;
		public string Side;
		public int Win, Gold, Cry, Speed, Shield, Damage;
		public int Gun = 10, MGun = 10, Missile = 10, MMissile = 10, Rocket = 5, MRocket = 5, Bomb = 10, MBomb = 10;
	}

	public class Server {
		public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
		// Tower name -> side holding it (1 blue, 2 gold).
		public Dictionary<string, int> Towers = new Dictionary<string, int>();
		// Tower name -> {blue, gold} player counts.
		public Dictionary<string, int[]> Teams = new Dictionary<string, int[]>();
		// What getstat.php answers (1..5).
		public int Stat = 1;
		HttpListener listener;
		readonly object gate = new object();

		public Server() {
			string file = Path.Combine(AppContext.BaseDirectory, "towers.txt");
			if (File.Exists(file))
				Seed(file);
		}

		// Each line: tower name, space, side holding it.
		public void Seed(string file) {
			foreach (string line in File.ReadAllLines(file)) {
				string[] part = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (part.Length == 2)
					Towers[part[0]] = int.Parse(part[1]);
			}
		}

		public string Handle(string path, IDictionary<string, string> fields) {
			Func<string, string> f = name => fields.TryGetValue(name, out string v) ? v : string.Empty;
			lock (gate) {
				Account a;
				bool known = Accounts.TryGetValue(f("user"), out a);
				switch (path.TrimStart('/')) {
				case "login.php":
					return known && a.Password == f("password") ? "login-SUCCESS" : "login-FAILED";
				case "regigc.php":
				case "register.php":
					if (known)
						return "User already exists";
					Accounts[f("user")] = new Account { Password = f("password"), Nick = fields.ContainsKey("nick") ? f("nick") : f("user"), Side = f("side") };
					return "Register succes";
				case "getwin.php":
					if (!known)
						return string.Empty;
					return string.Join("/", a.Win, a.Gold, a.Cry, a.Side, a.Speed, a.Shield, a.Damage, a.Gun, a.MGun, a.Missile, a.MMissile, a.Rocket, a.MRocket, a.Bomb, a.MBomb, a.Nick);
				case "setgold.php":
					if (known) a.Gold = int.Parse(f("gold"));
					return string.Empty;
				case "setcry.php":
					if (known) a.Cry = int.Parse(f("cry"));
					return string.Empty;
				case "setwin.php":
					if (known) a.Win = int.Parse(f("destroy"));
					return string.Empty;
				case "setshot.php":
					if (known) {
						a.Gun = int.Parse(f("gun")); a.MGun = int.Parse(f("mgun"));
						a.Missile = int.Parse(f("missile")); a.MMissile = int.Parse(f("mmissile"));
						a.Rocket = int.Parse(f("rocket")); a.MRocket = int.Parse(f("mrocket"));
						a.Bomb = int.Parse(f("bomb")); a.MBomb = int.Parse(f("mbomb"));
					}
					return string.Empty;
				case "upgrade.php":
					if (known) {
						a.Speed = int.Parse(f("speed")); a.Shield = int.Parse(f("shield"));
						a.Damage = int.Parse(f("damage")); a.Cry = int.Parse(f("Crystal"));
					}
					return string.Empty;
				case "gettowerinfo.php":
					StringBuilder names = new StringBuilder();
					foreach (KeyValuePair<string, int> t in Towers)
						if (t.Value.ToString() == f("tower"))
							names.Append(t.Key).Append(',');
					return names.ToString();
				case "getstat.php":
					return Stat.ToString();
				case "set.php":
					Towers[f("tower")] = int.Parse(f("occupied"));
					return string.Empty;
				case "get.php":
					return (Towers.TryGetValue(f("tower"), out int side) ? side : 0).ToString();
				case "addnum.php":
					Team(f("tower"))[0] += int.Parse(f("blue"));
					return string.Empty;
				case "addnum2.php":
					Team(f("tower"))[1] += int.Parse(f("gold"));
					return string.Empty;
				case "getnum.php":
					return Team(f("tower"))[0] + "/" + Team(f("tower"))[1];
				case "setnum.php":
					Teams[f("tower")] = new int[2];
					return string.Empty;
				}
				return null;
			}
		}

		int[] Team(string tower) {
			if (!Teams.ContainsKey(tower))
				Teams[tower] = new int[2];
			return Teams[tower];
		}

		// 0 picks a free port. Returns the base URL.
		public string Start(int port = 0) {
			if (port == 0) {
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			string url = "http://127.0.0.1:" + port;
			listener = new HttpListener();
			listener.Prefixes.Add(url + "/");
			listener.Start();
			HttpListener l = listener;
			new Thread(() => {
				while (l.IsListening) {
					HttpListenerContext c;
					try { c = l.GetContext(); } catch (Exception) { return; }
					ThreadPool.QueueUserWorkItem(_ => Answer(c));
				}
			}) { IsBackground = true }.Start();
			return url;
		}

		public void Stop() {
			listener.Close();
		}

		// A POST with an application/x-www-form-urlencoded body; the reply is text/plain.
		void Answer(HttpListenerContext c) {
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string pair in new StreamReader(c.Request.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf('=');
				fields[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			string reply;
			try {
				reply = Handle(c.Request.Url.AbsolutePath, fields);
				if (reply == null)
					c.Response.StatusCode = 404;
			}
			catch (Exception e) {
				reply = e.Message;
				c.Response.StatusCode = 500;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "Not Found");
			c.Response.ContentType = "text/plain; charset=utf-8";
			c.Response.KeepAlive = false;
			c.Response.ContentLength64 = bytes.Length;
			c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			c.Response.Close();
		}
	}
}
