// Stand-in for the leaderboard web service the CBroad scripts call over HTTP: boards the host sets up,
// each a private/public code pair; /lb/{private code}/add/{name}/{score} keeps a name's best score and
// answers OK, /lb/{public code}/pipe/ answers the board best first, one name|score|seconds|text|date
// line a row. The host reaches it with WWW.Route(the service's host name, Leaderboard.Answer). Not the
// service's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using UnityEngine;

public static class Leaderboard
{
	class Row { internal string name, date; internal int score; }
	static Dictionary<string, List<Row>> byPrivate = new Dictionary<string, List<Row>>();
	static Dictionary<string, List<Row>> byPublic = new Dictionary<string, List<Row>>();
	static Leaderboard() { Host.Resetting += () => { byPrivate.Clear(); byPublic.Clear(); }; }

	/// <summary>Host side: sets up an empty board under its two codes.</summary>
	public static void Board(string privateCode, string publicCode)
	{
		List<Row> rows = new List<Row>();
		byPrivate[privateCode] = rows;
		byPublic[publicCode] = rows;
	}

	/// <summary>The service: the answer to a GET, or an exception for an error reply.</summary>
	public static string Answer(Uri uri)
	{
		string[] p = uri.AbsolutePath.Split('/');
		List<Row> rows;
		int score;
		if (p.Length >= 6 && p[1] == "lb" && p[3] == "add" && byPrivate.TryGetValue(p[2], out rows) && int.TryParse(p[5], out score))
		{
			string name = WebUtility.UrlDecode(p[4]);
			Row row = rows.Find(r => r.name == name);
			if (row == null) rows.Add(row = new Row { name = name, score = int.MinValue });
			if (score > row.score)
			{
				row.score = score;
				row.date = DateTime.UtcNow.ToString("M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
			}
			return "OK";
		}
		if (p.Length >= 4 && p[1] == "lb" && p[3] == "pipe" && byPublic.TryGetValue(p[2], out rows))
			return string.Concat(rows.OrderByDescending(r => r.score).Select(r => r.name + "|" + r.score + "|0||" + r.date + "\n"));
		throw new Exception("404 Not Found");
	}
}
