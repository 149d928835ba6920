// Stand-in for PUN classic's Room: a room of the in-process Photon cloud with its actors and properties.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using ExitGames.Client.Photon;

public class Room
{
	public string Name { get; private set; }

	internal byte maxPlayers;
	internal Hashtable customProperties = new Hashtable();
	internal List<string> propertiesListedInLobby = new List<string>();
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal List<KeyValuePair<int, string>> bufferedRPCs = new List<KeyValuePair<int, string>>();
	internal int masterClientId;
	internal int nextActorNr = 1;

	internal Room(string name, byte maxPlayers, Hashtable properties, IEnumerable<string> listedInLobby)
	{
		Name = name;
		this.maxPlayers = maxPlayers;
		if (properties != null)
		{
			foreach (var entry in properties)
			{
				customProperties[entry.Key] = entry.Value;
			}
		}
		if (listedInLobby != null)
		{
			propertiesListedInLobby.AddRange(listedInLobby);
		}
	}

	internal bool IsFull
	{
		get { return maxPlayers != 0 && players.Count >= maxPlayers; }
	}

	internal PhotonPlayer Add(string nickName, Hashtable properties)
	{
		PhotonPlayer player = new PhotonPlayer(nextActorNr++, nickName);
		if (properties != null)
		{
			player.SetCustomProperties(properties);
		}
		Add(player);
		return player;
	}

	internal void Add(PhotonPlayer player)
	{
		players.Add(player);
		if (players.Count == 1)
		{
			masterClientId = player.ID;
		}
	}

	internal bool Remove(PhotonPlayer player)
	{
		players.Remove(player);
		bufferedRPCs.RemoveAll(rpc => rpc.Key == player.ID);
		if (masterClientId != player.ID || players.Count == 0)
		{
			return false;
		}
		masterClientId = players[0].ID;
		foreach (PhotonPlayer other in players)
		{
			masterClientId = System.Math.Min(masterClientId, other.ID);
		}
		return true;
	}

	private object ListedProperty(string key)
	{
		return propertiesListedInLobby.Contains(key) ? customProperties[key] : null;
	}

	internal bool Matches(Hashtable expected, string sqlFilter)
	{
		if (expected != null)
		{
			foreach (var entry in expected)
			{
				if (!Equals(ListedProperty(entry.Key as string), entry.Value))
				{
					return false;
				}
			}
		}
		if (string.IsNullOrEmpty(sqlFilter))
		{
			return true;
		}
		// Only numeric comparisons joined by AND are read here. A term with OR, a string value or
		// any other form fails the room, while Photon's SQL lobby filter accepts a wider SQL
		// syntax.
		foreach (string term in Regex.Split(sqlFilter.Trim(), @"\s+AND\s+", RegexOptions.IgnoreCase))
		{
			Match m = Regex.Match(term, @"^(\w+)\s*(<=|>=|<>|=|<|>)\s*(-?[\d.]+)$");
			object value = m.Success ? ListedProperty(m.Groups[1].Value) : null;
			if (value == null)
			{
				return false;
			}
			int c = System.Convert.ToDouble(value, CultureInfo.InvariantCulture).CompareTo(double.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture));
			string op = m.Groups[2].Value;
			bool ok = op == "=" ? c == 0 : op == "<>" ? c != 0 : op == "<" ? c < 0 : op == "<=" ? c <= 0 : op == ">" ? c > 0 : c >= 0;
			if (!ok)
			{
				return false;
			}
		}
		return true;
	}
}
