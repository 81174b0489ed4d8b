// Stand-in for the game's web service: an HttpListener on 127.0.0.1 at the port given on the
// command line, keeping each phone's state in memory and answering each method that the game
// sends, in the form that its callers parse. The award lists are data, in awards.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

class Phone
{
    public DateTime lastLogin;
    public int loginDay;
    public HashSet<DateTime> signs = new HashSet<DateTime>();
    public int distance;
    public int recharge;
    public HashSet<int> distanceTaken = new HashSet<int>();
    public HashSet<int> rechargeTaken = new HashSet<int>();
    public string nickname = string.Empty;
    public bool ranked;
    public int score;
    public int bestDistance;
}

static class GameServer
{
    static Dictionary<string, string> _awards = new Dictionary<string, string>();
    static Dictionary<string, Phone> _phones = new Dictionary<string, Phone>();
    static Random _random = new Random();

    static void Main(string[] args)
    {
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "awards.txt")))
        {
            int eq = line.IndexOf('=');
            if (!line.StartsWith("#") && eq > 0)
                _awards[line.Substring(0, eq)] = line.Substring(eq + 1);
        }
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
        listener.Start();
        Console.WriteLine("game server on 127.0.0.1:" + args[0]);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            string method = context.Request.Url.AbsolutePath.Trim('/');
            string answer;
            lock (_phones)
                answer = Answer(method, form);
            Console.WriteLine(method + " " + body + " -> " + answer);
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? string.Empty);
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    /// <summary>The phone that the request names; a request that names none is answered as a new
    /// phone, which is not kept.</summary>
    static Phone PhoneOf(System.Collections.Specialized.NameValueCollection form)
    {
        string id = form["phone_id"];
        if (id == null)
            return new Phone();
        if (!_phones.ContainsKey(id))
            _phones[id] = new Phone();
        return _phones[id];
    }

    /// <summary>The conditions of an award list, in order.</summary>
    static int[] Conditions(string type)
    {
        return _awards[type].Split('|').Select(node => int.Parse(node.Split('#')[0])).ToArray();
    }

    /// <summary>"total|f1|…": f 1 where an award is reached and not yet taken.</summary>
    static string States(int total, string type, HashSet<int> taken)
    {
        int[] conditions = Conditions(type);
        return total + "|" + string.Join("|", conditions.Select((c, i) => total >= c && !taken.Contains(i) ? "1" : "0"));
    }

    /// <summary>"index|f1|…" once the award is taken; nothing when it cannot be.</summary>
    static string Take(int total, string type, HashSet<int> taken, int index)
    {
        int[] conditions = Conditions(type);
        if (index < 0 || index >= conditions.Length || total < conditions[index] || !taken.Add(index))
            return string.Empty;
        return index + "|" + States(total, type, taken).Substring(total.ToString().Length + 1);
    }

    static string Answer(string method, System.Collections.Specialized.NameValueCollection form)
    {
        Phone phone = PhoneOf(form);
        DateTime today = DateTime.Today;
        switch (method)
        {
            case "GetConfig":
                return "{\"isNet\":\"1\"}";
            case "AGetConfig":
                return _awards.TryGetValue(form["config_type"] ?? string.Empty, out string list) ? list : null;
            case "ALogin":
                if (phone.lastLogin == today)
                    return "0";
                phone.loginDay = phone.lastLogin == today.AddDays(-1) && phone.loginDay < 7 ? phone.loginDay + 1 : 1;
                phone.lastLogin = today;
                return phone.loginDay.ToString();
            case "ASignStatus":
                int days = DateTime.DaysInMonth(today.Year, today.Month);
                return phone.signs.Count + "|" + string.Join("|", Enumerable.Range(1, days).Select(d => phone.signs.Contains(new DateTime(today.Year, today.Month, d)) ? "1" : "0"));
            case "ASign":
                if (!phone.signs.Add(today))
                    return string.Empty;
                return (today.Day % 2 == 1 ? 0 : 1) + "|" + phone.signs.Count;
            case "ADistance":
                phone.distance += int.Parse(form["distance"]);
                return States(phone.distance, "3", phone.distanceTaken);
            case "ADistanceReward":
                return Take(phone.distance, "3", phone.distanceTaken, int.Parse(form["index"]));
            case "ARecharge":
                phone.recharge += int.Parse(form["recharge"]);
                return States(phone.recharge, "5", phone.rechargeTaken);
            case "ARechargeReward":
                return Take(phone.recharge, "5", phone.rechargeTaken, int.Parse(form["index"]));
            case "ALucky":
                int count = _awards["6"].Split('|').Length;
                int[] drawn = new int[count];
                for (int i = int.Parse(form["num"]); i > 0; i--)
                    drawn[_random.Next(count)]++;
                return string.Join("|", drawn.Select((n, i) => i + "#" + n).Where((s, i) => drawn[i] > 0));
            case "ARanking":
                phone.nickname = form["nickname"] ?? string.Empty;
                int score = int.Parse(form["score"]);
                phone.ranked = true;
                if (score >= phone.score)
                {
                    phone.score = score;
                    phone.bestDistance = int.Parse(form["distance"]);
                }
                List<Phone> ranked = _phones.Values.Where(p => p.ranked).OrderByDescending(p => p.score).ToList();
                IEnumerable<Phone> rows = ranked.Take(10);
                if (form["index"] == "-1")
                    rows = new[] { phone }.Concat(rows);
                return "{\"ranking\":" + (ranked.IndexOf(phone) + 1) + ",\"rows\":[" + string.Join(",", rows.Select(p =>
                    "{\"ranking\":" + (ranked.IndexOf(p) + 1) + ",\"nickname\":\"" + HttpUtility.JavaScriptStringEncode(p.nickname) + "\",\"score\":" + p.score + ",\"distance\":" + p.bestDistance + "}")) + "]}";
        }
        return null;
    }
}
