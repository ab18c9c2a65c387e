/*
 * Keeps the top five results ordered by weight, best first, and stores them in PlayerPrefs as one
 * string. Records are joined by ";" and the name, count and weight fields by "&". Awake loads the
 * list and onStart fills the table. addPlayer inserts a qualifying result and asks for a name; the
 * table is refreshed and saved only when the keyboard reports done.
 */
using UnityEngine;

public class Highscores : MenuElement
{
	const int
		SIZE = 5;
	
	public GUITextGrid
		table;

	private PlayerStats[]
		players;

	readonly static string
		HIGHSCORES = "Highscores";
	
	static string
		separator = ";";
	
	public override bool show
	{
		get
		{
			return gameObject.active;
		}
		set
		{
			if(value)
			{
				MenuImages.logo = false;
				
				if(Game.isFree)
				{
					AdWhirl.show = false;
				}
			}
			
			gameObject.SetActiveRecursively(value);
		}
	}
	
	void Awake()
	{
		players = loadStats(SIZE);
	}
	
	protected override void onStart()
	{
		updateTable();
	}
	
	public void addPlayer(Statistic.Result result)
	{
		show = true;
		
		if(players != null)
		{
			for(int i = 0; i < players.Length; i ++)
			{
				// Inserts before the first entry with strictly smaller weight, so a tie ranks
				// below the earlier result. With weights 10, 8, 5, 0, 0, a new 8 goes to slot 2,
				// giving 10, 8, 8, 5, 0. A result that beats nobody is dropped.
				if(players[i].weight < result.weight)
				{
					insertPlayerTo(i, new PlayerStats("Player", result.count, result.weight));
					
					return;
				}
			}
		}
	}
	
	void insertPlayerTo(int position, PlayerStats player)
	{
		if(players != null && position < players.Length)
		{
			Keyboard keyboard = Keyboard.create(player.name);
			
			// The closure keeps the same object that goes into the array, so renaming it here
			// updates the stored entry.
			keyboard.onDone += delegate(string text) {
				player.name = text;
				
				updateTable();
				saveStats();
			};
			
			// Shifts lower entries down by one; the last entry falls off.
			for(int i = players.Length - 1; i > position; i --)
			{
				players[i] = players[i - 1];
			}
			
			players[position] = player;
		}
	}
	
	void updateTable()
	{
		if(players != null)
		{
			table.clearRows();
			
			for(int i = 0; i < players.Length; i ++)
			{
				table.addRow(players[i].toStringArray());
			}
		}
	}
	
	void saveStats()
	{
		if(players != null)
		{
			string result = string.Empty;
		
			for(int i = 0; i < players.Length; i ++)
			{
				// No separator after the last record, so Split gives exactly one string per
				// player.
				result += players[i].packing() + (i != players.Length - 1 ? separator : string.Empty);
			}
		
			PlayerPrefs.SetString(HIGHSCORES, result);
		}
	}
	
	PlayerStats[] loadStats(int length)
	{
		PlayerStats[] data = new PlayerStats[length];
		int count = 0;
		
		if(PlayerPrefs.HasKey(HIGHSCORES))
		{
			string[] records = PlayerPrefs.GetString(HIGHSCORES).Split(separator[0]);
			
			// Extra records are ignored, and missing ones are filled with default "None" entries
			// below, so the array always has length entries.
			count = records.Length < length ? records.Length : length;
			
			for(int i = 0; i < count; i ++)
			{
				data[i] = PlayerStats.unpacking(records[i]);		
			}
		}
		
		for(int i = count; i < length; i ++)
		{
			data[i] = new PlayerStats();
		}
		
		return data;
	}
	
	private class PlayerStats
	{
		public string
			name;
		
		public int
			count;
		
		public float
			weight;
		
		public PlayerStats(string name, int count, float weight)
		{
			this.name = name;
			this.count = count;
			this.weight = weight;
		}
		
		public PlayerStats() : this("None", 0, 0)
		{
		}
		
		static string separator = "&";
		
		public string packing()
		{
			string result = string.Empty;
			
			// Removes both separator characters from the name so they cannot break the split on
			// load. For example "Ann&Bo" with count 3 and weight 12.5 packs to "AnnBo&3&12.5".
			result += name.Replace(separator, string.Empty).Replace(Highscores.separator, string.Empty) + separator;
			result += count.ToString() + separator;
			result += weight.ToString(); 
			
			return result;
		}
		
		public static PlayerStats unpacking(string data)
		{
			string[] fields = data.Split(separator[0]);
			
			// A record without exactly three fields becomes a default entry; bad numbers in a
			// three-field record make the Parse calls throw.
			return fields.Length == 3 ? new PlayerStats(fields[0], int.Parse(fields[1]), float.Parse(fields[2])) : new PlayerStats();
		}
		
		public string[] toStringArray()
		{
			return new string[]{ name, count.ToString(), weight.ToString()};
		}
	}
}
