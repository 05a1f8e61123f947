// Stand-in for the GameSparks backend: an account store, event answers read from server/*.json, downloadables and billing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using N = System.Text.Json.Nodes;

namespace GameSparks.Core
{
	internal static class GSServer
	{
		static string Dir => Path.Combine(AppContext.BaseDirectory, "GameSparks", "server");

		static string AccountsFile => Path.Combine(Application.persistentDataPath, "gamesparks-accounts.txt");

		internal static GSObject Answer(GSRequestData request)
		{
			GS.SentRequests.Add(new GSData((N.JsonObject)request.Node.DeepClone()));
			switch (request.Get("@class"))
			{
				case ".RegistrationRequest":
					return Register(request);
				case ".AuthenticationRequest":
					return Authenticate(request);
				case ".GetDownloadableRequest":
					return Downloadable(request.Get("shortCode"));
				case ".GooglePlayBuyGoodsRequest":
				case ".ConsumeVirtualGoodRequest":
					return GS.BillingPaid ? Answer(new N.JsonObject { ["scriptData"] = new N.JsonObject() }) : Error("billing", "UNPAID");
				default:
					return Event(request);
			}
		}

		static GSObject Event(GSRequestData request)
		{
			// An answer file named <eventKey>.<Attribute>=<value>.json is given for that attribute value before <eventKey>.json.
			string file = request.Node.Select(p => Path.Combine(Dir, request.Get("eventKey") + "." + p.Key + "=" + GSData.Inline(p.Value) + ".json")).FirstOrDefault(File.Exists) ?? Path.Combine(Dir, request.Get("eventKey") + ".json");
			if (!GS.Answers.TryGetValue(request.Get("eventKey"), out string text) && !File.Exists(file))
				return Error("eventKey", "UNKNOWN");
			text ??= File.ReadAllText(file);
			foreach (KeyValuePair<string, N.JsonNode> p in request.Node)
				text = text.Replace("{" + p.Key + "}", GSData.Inline(p.Value));
			return Answer((N.JsonObject)N.JsonNode.Parse(text));
		}

		static List<string[]> Accounts()
		{
			return File.Exists(AccountsFile) ? File.ReadAllLines(AccountsFile).Select(l => l.Split('\t')).ToList() : new List<string[]>();
		}

		static GSObject Register(GSRequestData request)
		{
			string user = request.Get("userName");
			if (Accounts().Exists(a => a[0] == user))
				return Error("USERNAME", "TAKEN");
			string id = Guid.NewGuid().ToString("N").Substring(0, 24);
			string name = request.Get("displayName") ?? string.Empty;
			Directory.CreateDirectory(Path.GetDirectoryName(AccountsFile));
			File.AppendAllLines(AccountsFile, new[] { string.Join("\t", user, request.Get("password"), name, id) });
			return Answer(new N.JsonObject { ["userId"] = id, ["displayName"] = name, ["newPlayer"] = true });
		}

		static GSObject Authenticate(GSRequestData request)
		{
			string[] account = Accounts().Find(a => a[0] == request.Get("userName") && a[1] == request.Get("password"));
			if (account == null)
				return Error("DETAILS", "UNRECOGNISED");
			GS.UserId = account[3];
			return Answer(new N.JsonObject { ["userId"] = account[3], ["displayName"] = account[2], ["newPlayer"] = false });
		}

		// server/downloadables.json maps a short code to a file or folder (relative to the server folder or absolute).
		static GSObject Downloadable(string shortCode)
		{
			string map = Path.Combine(Dir, "downloadables.json");
			string path = File.Exists(map) && shortCode != null ? new GSData((N.JsonObject)N.JsonNode.Parse(File.ReadAllText(map))).Get(shortCode) : null;
			if (path != null)
				path = Path.GetFullPath(path, Dir);
			long size;
			if (path != null && Directory.Exists(path))
				size = new DirectoryInfo(path).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
			else if (path != null && File.Exists(path))
				size = new FileInfo(path).Length;
			else
				return Error("shortCode", "UNKNOWN");
			return Answer(new N.JsonObject { ["url"] = new Uri(path).AbsoluteUri, ["size"] = size });
		}

		static GSObject Answer(N.JsonObject answer) => new GSObject(answer);

		static GSObject Error(string key, string value) => Answer(new N.JsonObject { ["error"] = new N.JsonObject { [key] = value } });
	}
}
