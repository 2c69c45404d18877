/*
 * Runs the game's cricket tournaments. One WorldCup object per TournamentType holds that
 * tournament's pools, points tables, fixture list and knockout brackets, and saves them to
 * PlayerPrefs as one '#'-separated string. StartTournament builds the entrant list and league
 * fixtures, then ApplyCurrentMatch walks the fixture list from leaugeIndex: a fixture with the
 * user's nation goes to the GameManager to be played, and any other is simulated by
 * PlayDummyMatch. Every result comes back through OnMatchComplete, which updates the tables in
 * SaveMatch, advances the index, and then applies the next fixture or calls OnStageComplete to
 * seed the next knockout round. Simulated matches chain through OnMatchComplete and
 * ApplyCurrentMatch until a user fixture or the end of a stage is reached, saving after each one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Privador.GameConsts.Enums;
using Privador;

public class WorldCup
{
	/// <summary>
	/// Built lazily by the Instances getter, with one slot per TournamentType value, so the array
	/// index equals the enum's int value.
	/// </summary>
	static WorldCup[] _instance = null;
	public static WorldCup Instance
	{
		get
		{
			// Selects by the static currentTournament, so this returns a different object whenever
			// that field changes.
			return WorldCup.Instances[(int)WorldCup.currentTournament];
		}
	}

	public static WorldCup[] Instances
	{
		get
		{
			if (_instance == null)
			{
				// The first access constructs every tournament, and each constructor loads its own
				// saved progress. This can simulate pending non-user fixtures before this getter
				// returns.
				int instancesCount = Enum.GetNames(typeof(WorldCup.TournamentType)).Length;
				_instance = new WorldCup[instancesCount];
				for (int i = 0; i < instancesCount; i++)
				{
					_instance[i] = new WorldCup((TournamentType)i);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// A team's row in a points table. A win adds 2 points and a tie adds 1 to each side. average
	/// is the running mean of per-match net run rates computed in SaveMatch.
	/// </summary>
	public class TeamStats
	{
		public int matchesPlayed;
		public int matchesWon;
		public int matchesLost;
		public int matchesTie;
		public int points;
		public float average;

		public int RewardsCoins;
		public TeamStats()
		{
			matchesPlayed = 0;
			matchesWon = 0;
			matchesLost = 0;
			matchesTie = 0;
			points = 0;
			average = 0;
		}

		/// <summary>
		/// Expects the six underscore-separated fields written by toString. A shorter string leaves
		/// the stats at their current values, while a malformed number throws FormatException to
		/// the caller.
		/// </summary>
		public void fromString(string val)
		{
			string[] fields = val.Split('_');
			if (fields.Length >= 6)
			{
				matchesPlayed = int.Parse(fields[0]);
				matchesWon = int.Parse(fields[1]);
				matchesLost = int.Parse(fields[2]);
				matchesTie = int.Parse(fields[3]);
				points = int.Parse(fields[4]);
				average = float.Parse(fields[5]);
			}
		}

		/// <summary>
		/// For example, 3 played, 2 won, 1 lost, 0 tied, 4 points and a 0.25 average give
		/// "3_2_1_0_4_0.250". RewardsCoins is not part of the string.
		/// </summary>
		public string toString()
		{
			return string.Empty + matchesPlayed + "_" +
                matchesWon + "_" +
                matchesLost + "_" +
                matchesTie + "_" +
                points + "_" +
                average.ToString("0.000");
		}
	}
	/// <summary>
	/// One side's figures in a finished match. isChasing marks the side that batted second.
	/// </summary>
	public class TeamMatchResult
	{
		public Privador.GameConsts.Enums.Nation team;
		public int score;
		public int wicketsFelt;
		public int ballPlayed;
		public bool isChasing;
	}
	/// <summary>
	/// Winner and loser figures of one match. Both sides are created in the constructor, so the Set
	/// methods fill existing objects in place.
	/// </summary>
	public class MatchResult
	{
		TeamMatchResult winnerTeam;
		TeamMatchResult looserTeam;
		public MatchResult()
		{
			winnerTeam = new TeamMatchResult();
			looserTeam = new TeamMatchResult();
		}

		public TeamMatchResult WinnerTeam
		{
			get
			{
				return winnerTeam;
			}
		}

		public TeamMatchResult LooserTeam
		{
			get
			{
				return looserTeam;
			}
		}

		public void SetWinnerDetails(Privador.GameConsts.Enums.Nation team, int score, int wicketsFelt, int ballPlayed, bool isChasing)
		{
			winnerTeam.team = team;
			winnerTeam.score = score;
			winnerTeam.wicketsFelt = wicketsFelt;
			winnerTeam.ballPlayed = ballPlayed;
			winnerTeam.isChasing = isChasing;
		}

		public void SetLooserDetails(Privador.GameConsts.Enums.Nation team, int score, int wicketsFelt, int ballPlayed, bool isChasing)
		{
			looserTeam.team = team;
			looserTeam.score = score;
			looserTeam.wicketsFelt = wicketsFelt;
			looserTeam.ballPlayed = ballPlayed;
			looserTeam.isChasing = isChasing;
		}

		/// <summary>
		/// Ten underscore-separated fields: team, score, wickets, balls and chasing flag (1 or 0)
		/// for the winner, then the same for the loser. For example, winner 5 on 60/4 in 30 balls
		/// not chasing and loser 3 on 50/10 in 28 balls chasing give "5_60_4_30_0_3_50_10_28_1".
		/// </summary>
		public string toString()
		{
			return string.Empty + (int)winnerTeam.team + "_" + 
				winnerTeam.score + "_" + 
				winnerTeam.wicketsFelt + "_" + 
				winnerTeam.ballPlayed + "_" + 
                (winnerTeam.isChasing?1:0).ToString() + "_" + 
                (int)looserTeam.team + "_" +
                looserTeam.score + "_" +
                looserTeam.wicketsFelt + "_" +
                looserTeam.ballPlayed + "_" +
                (looserTeam.isChasing?1:0).ToString();
		}

		/// <summary>
		/// Needs at least ten fields and otherwise leaves both sides unchanged. Any positive
		/// chasing field reads as true.
		/// </summary>
		public void fromString(string format)
		{
			string[] val = format.Split('_');
			if (val.Length > 9)
			{
				winnerTeam.team = (Privador.GameConsts.Enums.Nation)int.Parse(val[0]);
				winnerTeam.score = int.Parse(val[1]);
				winnerTeam.wicketsFelt = int.Parse(val[2]);
				winnerTeam.ballPlayed = int.Parse(val[3]);
                winnerTeam.isChasing = (int.Parse(val[4]) > 0) ? true : false;

                looserTeam.team = (Privador.GameConsts.Enums.Nation)int.Parse(val[5]);
                looserTeam.score = int.Parse(val[6]);
                looserTeam.wicketsFelt = int.Parse(val[7]);
                looserTeam.ballPlayed = int.Parse(val[8]);
                looserTeam.isChasing = (int.Parse(val[9]) > 0) ? true : false;
            }
		}
	}
	public class League
	{
		public League(Privador.GameConsts.Enums.Nation teamA, Privador.GameConsts.Enums.Nation teamB)
		{
			this.teamA = teamA;
			this.teamB = teamB;
		}

		public Privador.GameConsts.Enums.Nation teamA;
		public Privador.GameConsts.Enums.Nation teamB;
		public bool isComplete;
	}

	/// <summary>
	/// Position in leauges of the fixture currently being played. It is reset to 0 whenever a stage
	/// completes.
	/// </summary>
	private int leaugeIndex;
	private bool isCustomMode; //When game in Manual mode

	private Privador.GameConsts.Enums.Nation userNation;
	/// <summary>
	/// Overs per innings. The default applies only until StartTournament or a loaded save sets it.
	/// SaveMatch and PlayDummyMatch derive the innings length in balls from it as numOfOvers * 6.
	/// </summary>
	private int numOfOvers = 5;
	/// <summary>
	/// The int value of each entry indexes both Instances and the PlayerPrefs key list, so entries
	/// must keep their order.
	/// </summary>
	public enum TournamentType
	{
		WorldCup,
		IPL,
		BigBash,
		WorldT20Cup,
		AsiaCup
	};
	TournamentType tournamentType;
	/// <summary>
	/// Shared by all instances. It picks Instance and also decides the stage logic in
	/// OnStageComplete.
	/// </summary>
	public static TournamentType currentTournament;
	/// <summary>
	/// Saved as its int value, so reordering the entries would change the meaning of existing
	/// saves. None marks a finished or unstarted tournament.
	/// </summary>
	public enum Stage
	{
		None,
		Leauges,
		Quarters,
		SemiFinals,
		Finals
	};
	private Stage currentState;
	private int currrentStage;
	/// <summary>
	/// Pool tables keyed by nation. ReorderPointsTable replaces them with new dictionaries sorted
	/// by rank, and the code reads a team's rank from their enumeration order. Single-pool
	/// tournaments use only pool A.
	/// </summary>
	private Dictionary<Privador.GameConsts.Enums.Nation, TeamStats> mPoolATable;
	private Dictionary<Privador.GameConsts.Enums.Nation, TeamStats> mPoolBTable;

	///---------  Leauge Data  ----------///
	List<Privador.GameConsts.Enums.Nation> winningTeams = new List<Privador.GameConsts.Enums.Nation>();
	/// <summary>
	/// Knockout seeding. WorldCup and WorldT20Cup use eight slots, pool A's top four then pool B's,
	/// while IPL and BigBash use the first four for the top of pool A.
	/// </summary>
	Privador.GameConsts.Enums.Nation[] quarters;
	/// <summary>
	/// The four semi-final entrants, stored in pairs: 0 plays 1 and 2 plays 3.
	/// </summary>
	Privador.GameConsts.Enums.Nation[] semifinals;
	/// <summary>
	/// Results recorded in the current stage only. The list is cleared when a stage completes.
	/// </summary>
	List<MatchResult> mResults = new List<MatchResult>();
	/// <summary>
	/// Fixture list of the current stage, played in list order from leaugeIndex.
	/// </summary>
	List<League> leauges;
	///---------  Leauge Data  ----------///

	private string[] TAGS = new string[] { "_T0UR^@^^E^T$_", "1PL_^Le@gue", "B1gB@ash_", "W7^2#0", "@s1aCup_" };

	/// <summary>
	/// Each instance sizes its arrays for its type. It resumes the saved tournament if one loads,
	/// and otherwise stays empty until StartTournament.
	/// </summary>
	public WorldCup(TournamentType type)
	{
		mPoolATable = new Dictionary<Privador.GameConsts.Enums.Nation, TeamStats>();
		mPoolBTable = new Dictionary<Privador.GameConsts.Enums.Nation, TeamStats>();
		leauges = new List<League>();
		// WorldT20Cup and WorldCup quarters keep eight slots (PrepareQuarters fills both pools' top
		// four), the other types four.
		if (type == TournamentType.WorldT20Cup || type == TournamentType.WorldCup)
			this.quarters = new Privador.GameConsts.Enums.Nation[8];
		else
			this.quarters = new Privador.GameConsts.Enums.Nation[4];

		this.semifinals = new Privador.GameConsts.Enums.Nation[4];
		this.tournamentType = type;
		// Reapplying the saved fixture either hands the user's match to the GameManager or
		// simulates pending fixtures forward.
		if (LoadProgression())
			ApplyCurrentMatch();
	}

	public Stage CurrentState
	{
		get
		{
			return currentState;
		}
	}

	public List<Privador.GameConsts.Enums.Nation> WinningTeams
	{
		get
		{
			return winningTeams;
		}
	}
	public Privador.GameConsts.Enums.Nation[] Quarters
	{
		get
		{
			return quarters;
		}
	}
	public Privador.GameConsts.Enums.Nation[] Semifinals
	{
		get
		{
			return semifinals;
		}
	}
	public List<MatchResult> Results
	{
		get
		{
			return mResults;
		}
	}
	/// <summary>
	/// The returned dictionary is the current one. After the next ReorderPointsTable the field
	/// holds a new dictionary, although the TeamStats objects are shared.
	/// </summary>
	public Dictionary<Privador.GameConsts.Enums.Nation, TeamStats> PoolATable
	{
		get
		{
			return mPoolATable;
		}
	}
	public Dictionary<Privador.GameConsts.Enums.Nation, TeamStats> PoolBTable
	{
		get
		{
			return mPoolBTable;
		}
	}
	/// <summary>
	/// A new list in the table's current order, which is rank order after any reorder.
	/// </summary>
	public List<Privador.GameConsts.Enums.Nation> PoolATeamList
	{
		get
		{
			return mPoolATable.Keys.ToList();
		}
	}
	public List<Privador.GameConsts.Enums.Nation> PoolBTeamList
	{
		get
		{
			return mPoolBTable.Keys.ToList();
		}
	}
	public List<League> Leauges
	{
		get
		{
			return leauges;
		}
	}
	public Privador.GameConsts.Enums.Nation UserNation
	{
		get
		{
			return userNation;
		}
	}

	/// <summary>
	/// Empties pools, fixtures, results and survivors and rewinds the fixture index. The stage,
	/// user nation, overs, quarters and semifinals arrays keep their values.
	/// </summary>
	public void ClearTournamentData()
	{
		leaugeIndex = 0;
		mPoolATable.Clear();
		leauges.Clear();
		mPoolBTable.Clear();
		mResults.Clear();
		winningTeams.Clear();
	}

	/// <summary>
	/// Removes only the saved string. The in-memory tournament is untouched until the next load or
	/// start.
	/// </summary>
	public void DeleteTournamentData()
	{
		int instance = (int)this.tournamentType;
		if (instance < TAGS.Length)
			PlayerPrefs.DeleteKey(TAGS[instance]);
	}
	/// <summary>
	/// Rebuilds the tournament from this type's PlayerPrefs key in the TAGS array, indexed by the
	/// type's int value. The saved string alternates tag and value tokens in the order
	/// SaveProgression writes them. Returns false when nothing is saved, when the saved stage is
	/// None, or when parsing throws. Returns true otherwise.
	/// </summary>
	private bool LoadProgression()
	{
		ClearTournamentData();
		int instance = (int)this.tournamentType;
		string data;
		if (instance < TAGS.Length)
			data = PlayerPrefs.GetString(TAGS[instance], string.Empty);
		else
			return false;
		// No saved tournament exists, so the state cleared above stays empty.
		if (data.Equals(string.Empty))
			return false;
		int i = 0;
		string[] val = data.Split('#');
		try
		{
			// A full save has 22 tokens: 11 tags and 11 values.
			if (val.Length > 15)
			{
				if (val[i++].Equals("C"))
					leaugeIndex = int.Parse(val[i++]);
				if (val[i++].Equals("U"))
					userNation = (Privador.GameConsts.Enums.Nation)int.Parse(val[i++]);
				if (val[i++].Equals("O"))
					numOfOvers = int.Parse(val[i++]);
				if (val[i++].Equals("S"))
				{
					currentState = (Stage)int.Parse(val[i++]);
					// A finished tournament saves stage None. Loading it clears everything so that
					// no old fixture is reapplied.
					if (currentState == Stage.None)
					{
						ClearTournamentData();
						return false;
					}
				}
				if (val[i++].Equals("W"))
				{
					string[] w = val[i++].Split('@');
					for (int k = 0; k < w.Length; k++)
					{
						// " " is the placeholder SaveProgression writes when no team survives.
						if (!w[k].Equals(" "))
							winningTeams.Add((Privador.GameConsts.Enums.Nation)int.Parse(w[k]));
					}
				}

				if (val[i++].Equals("A"))
				{
					string[] pointA = val[i++].Split('@');
					// Tokens alternate nation and stats string, so there are half as many teams as
					// tokens. An empty section splits into one empty token and adds none.
					for (int k = 0; k < pointA.Length / 2; k++)
					{
						TeamStats s = new TeamStats();
						s.fromString(pointA[k * 2 + 1]);
						mPoolATable.Add((Privador.GameConsts.Enums.Nation)int.Parse(pointA[k * 2]), s);
					}
				}
				if (val[i++].Equals("B"))
				{
					string[] pointB = val[i++].Split('@');
					for (int k = 0; k < pointB.Length / 2; k++)
					{
						TeamStats s = new TeamStats();
						s.fromString(pointB[k * 2 + 1]);
						mPoolBTable.Add((Privador.GameConsts.Enums.Nation)int.Parse(pointB[k * 2]), s);
					}
				}
				if (val[i++].Equals("L"))
				{
					// Fixtures are flattened as teamA_teamB pairs with underscores, so each pair
					// of tokens is one League. The isComplete flag is not restored.
					string[] broken = val[i++].Split('_');
					for (int k = 0; k < broken.Length / 2; k++)
					{
						leauges.Add(new League((Privador.GameConsts.Enums.Nation)int.Parse(broken[k * 2]), (Privador.GameConsts.Enums.Nation)int.Parse(broken[k * 2 + 1])));
					}
				}

				mResults.Clear();
				if (val[i++].Equals("I"))
				{
					string[] broken = val[i++].Split('@');
					// An empty results section splits into a single empty token, which this length
					// test rejects.
					if (broken.Length > 0 && broken[0].Length > 2)
					{
						for (int k = 0; k < broken.Length; k++)
						{
							MatchResult res = new MatchResult();
							res.fromString(broken[k]);
							mResults.Add(res);
						}
					}
				}

				if (this.quarters != null)
				{
					if (val[i++].Equals("Q"))
					{
						string[] broken = val[i++].Split('@');
						// A section with one token is treated as empty. Extra tokens beyond the
						// array's size are dropped.
						if (broken.Length > 1)
						{
							for (int k = 0; k < broken.Length; k++)
							{
								if (k < this.quarters.Length)
								{
									this.quarters[k] = (Privador.GameConsts.Enums.Nation)int.Parse(broken[k]);
								}
							}
						}
					}
				}

				if (val[i++].Equals("F"))
				{
					string[] broken = val[i++].Split('@');
					if (broken.Length > 1)
					{
						for (int k = 0; k < broken.Length; k++)
						{
							if (k < this.semifinals.Length)
							{
								this.semifinals[k] = (Privador.GameConsts.Enums.Nation)int.Parse(broken[k]);
							}
						}
					}
				}
			}
		}
		catch (Exception e)
		{
			// Tournament state is cleared before parsing, but fields parsed before the failure
			// keep their values.
			Debug.Log(e.Message);
			return false;
		}
		return true;
	}

	private void SaveProgression()
	{
		string data = "C#";
		data += leaugeIndex.ToString() + "#U#";
		data += ((int)UserNation).ToString() + "#O#";
		data += this.numOfOvers.ToString() + "#S#";
		data += ((int)currentState).ToString() + "#W#";
		int idx = -1;
		// A single space keeps the value token non-empty when no team survives, and
		// LoadProgression skips it.
		if (winningTeams.Count == 0)
			data += " ";
		else
		{
			for (int i = 0; i < winningTeams.Count; i++)
			{
				Privador.GameConsts.Enums.Nation team = winningTeams[i];
				data += ((int)team).ToString() + "@";
			}
			// Each list section appends a separator after every item, so the last one is cut off
			// here and in the similar blocks below.
			idx = data.LastIndexOf('@');
			if (idx != -1)
				data = data.Remove(idx);
		}
		data += "#A#";
		if (mPoolATable.Count > 0)
		{
			foreach (KeyValuePair<Privador.GameConsts.Enums.Nation, TeamStats> pair in mPoolATable)
			{
				data += ((int)pair.Key).ToString() + "@" + pair.Value.toString() + "@";
			}

			idx = data.LastIndexOf('@');
			if (idx != -1)
				data = data.Remove(idx);
		}
		data += "#B#";
		if (mPoolBTable.Count > 0)
		{
			foreach (KeyValuePair<Privador.GameConsts.Enums.Nation, TeamStats> pair in mPoolBTable)
			{
				data += ((int)pair.Key).ToString() + "@" + pair.Value.toString() + "@";
			}

			idx = data.LastIndexOf('@');
			if (idx != -1)
				data = data.Remove(idx);
		}
		data += "#L#";
		for (int i = 0; i < leauges.Count; i++)
		{
			// Leagues are flattened with underscores because '@' is not used inside this section.
			data += ((int)leauges[i].teamA).ToString() + "_" + ((int)leauges[i].teamB) + "_";
		}

		if (leauges.Count > 0)
		{
			idx = data.LastIndexOf('_');
			if (idx != -1)
				data = data.Remove(idx);
		}

		data += "#I#";
		for (int i = 0; i < mResults.Count; i++)
		{
			data += mResults[i].toString() + "@";
		}

		if (mResults.Count > 0)
		{
			idx = data.LastIndexOf('@');
			if (idx != -1)
				data = data.Remove(idx);
		}

		if (this.quarters != null)
		{
			data += "#Q#";
			for (int i = 0; i < quarters.Length; i++)
			{
				data += ((int)quarters[i]).ToString() + "@";
			}

			if (quarters.Length > 0)
			{
				idx = data.LastIndexOf('@');
				if (idx != -1)
					data = data.Remove(idx);
			}
		}

		data += "#F#";
		for (int i = 0; i < semifinals.Length; i++)
		{
			data += ((int)semifinals[i]).ToString() + "@";
		}

		if (semifinals.Length > 0)
		{
			idx = data.LastIndexOf('@');
			if (idx != -1)
				data = data.Remove(idx);
		}

		// Types without a key in TAGS are never saved.
		int instance = (int)this.tournamentType;
		if (instance < TAGS.Length)
			PlayerPrefs.SetString(TAGS[instance], data);
	}

	/// <summary>
	/// Continue Tournament from last saved match
	/// </summary>
	public void ContinueTournament()
	{
		// Reapplies the fixture at leaugeIndex, which also simulates forward if that fixture does
		// not involve the user.
		ApplyCurrentMatch();
	}


	/// <summary>
	/// Create Tournament
	/// </summary>
	/// <param name="userTeam">The user team they are going to play this tournament</param>
	public void StartTournament(Privador.GameConsts.Enums.Nation userTeam, int overs)
	{
		// The stage is set before fixtures are built so that SaveMatch treats the simulated
		// opening matches as league games and removes nobody from winningTeams.
		ClearTournamentData();
		currentState = Stage.Leauges;
		this.userNation = userTeam;
		this.numOfOvers = overs;

		List<Privador.GameConsts.Enums.Nation> poolA = new List<Privador.GameConsts.Enums.Nation>();
		List<Privador.GameConsts.Enums.Nation> poolB = new List<Privador.GameConsts.Enums.Nation>();
		List<Privador.GameConsts.Enums.Nation> teamList = new List<Privador.GameConsts.Enums.Nation>();

		switch (tournamentType)
		{
			// Always eight teams. A custom user team takes Afghanisthan's place.
			case TournamentType.AsiaCup:
				teamList.Add(Privador.GameConsts.Enums.Nation.India);
				teamList.Add(Privador.GameConsts.Enums.Nation.Bangladesh);
				teamList.Add(Privador.GameConsts.Enums.Nation.SriLanka);
				teamList.Add(Privador.GameConsts.Enums.Nation.Pakistan);
				teamList.Add(Privador.GameConsts.Enums.Nation.Oman);
				teamList.Add(Privador.GameConsts.Enums.Nation.HongKong);
				teamList.Add(Privador.GameConsts.Enums.Nation.UnitedArabEmirates);
				if (userNation == Privador.GameConsts.Enums.Nation.Custom)
					teamList.Add(Privador.GameConsts.Enums.Nation.Custom);
				else
					teamList.Add(Privador.GameConsts.Enums.Nation.Afghanisthan);
				break;
			case TournamentType.WorldT20Cup:
				// Enum values 1 to 10. A custom user team replaces Nepal.
				for (int i = 1; i < 11; i++)
				{
					if (userNation == Privador.GameConsts.Enums.Nation.Custom)
					{
						if (i != (int)Privador.GameConsts.Enums.Nation.Nepal)
							teamList.Add((Privador.GameConsts.Enums.Nation)i);
					}
					else
						teamList.Add((Privador.GameConsts.Enums.Nation)i);
				}
				if (userTeam == Privador.GameConsts.Enums.Nation.Custom)
				{
					teamList.Add(Privador.GameConsts.Enums.Nation.Custom);
				}
				break;
			case TournamentType.WorldCup:
				// Enum values 1 to 11 minus Kenya; a custom user team also replaces Nepal.
				for (int i = 1; i <= 11; i++)
				{
					if (userTeam == Privador.GameConsts.Enums.Nation.Custom)
					{
						if (i != (int)Privador.GameConsts.Enums.Nation.Nepal && i != (int)Privador.GameConsts.Enums.Nation.Kenya)
							teamList.Add((Privador.GameConsts.Enums.Nation)i);
					}
					else
					{
						if (i != (int)Privador.GameConsts.Enums.Nation.Kenya)
							teamList.Add((Privador.GameConsts.Enums.Nation)i);
					}
				}
				if (userTeam == Privador.GameConsts.Enums.Nation.Custom)
				{
					teamList.Add(Privador.GameConsts.Enums.Nation.Custom);
				}
				// The two extra entrants are added only for the Jadeja game type.
				if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Jadeja)
				{
					teamList.Add(Privador.GameConsts.Enums.Nation.HongKong);
					teamList.Add(Privador.GameConsts.Enums.Nation.Zimbabwe);
				}
				break;
			// Eight franchises, plus a custom user team as a ninth.
			case TournamentType.IPL:
				teamList.Add(Privador.GameConsts.Enums.Nation.ChennaiKings);
				teamList.Add(Privador.GameConsts.Enums.Nation.RoyalRajasthan);
				teamList.Add(Privador.GameConsts.Enums.Nation.BangaloreChallengers);
				teamList.Add(Privador.GameConsts.Enums.Nation.KolkataRiders);
				teamList.Add(Privador.GameConsts.Enums.Nation.MumbaiBlasters);
				teamList.Add(Privador.GameConsts.Enums.Nation.PunjabXIKings);
				teamList.Add(Privador.GameConsts.Enums.Nation.HyderabadSunrisers);
				teamList.Add(Privador.GameConsts.Enums.Nation.DelhiLions);
				if (userNation == Privador.GameConsts.Enums.Nation.Custom)
					teamList.Add(Privador.GameConsts.Enums.Nation.Custom);
				break;
			case TournamentType.BigBash:
				// Enum values 20 to 27 give eight teams, plus a custom user team as a ninth.
				for (int i = 20; i <= 27; i++)
				{
					teamList.Add((Privador.GameConsts.Enums.Nation)i);
				}
				if (userNation == Privador.GameConsts.Enums.Nation.Custom)
					teamList.Add(Privador.GameConsts.Enums.Nation.Custom);
				break;
		}

		switch (tournamentType)
		{
			case TournamentType.WorldCup:
			case TournamentType.WorldT20Cup:
				// Draws alternately into pool B and pool A, count/2 teams each. An odd count
				// leaves one team unused. For example, 10 teams give two pools of 5.
				int elementsInTwin = teamList.Count / 2;
				List<Privador.GameConsts.Enums.Nation> checkList = new List<Privador.GameConsts.Enums.Nation>();
				checkList.AddRange(teamList);
				for (int i = 0; i < elementsInTwin; i++)
				{
					int rand = UnityEngine.Random.Range(0, checkList.Count);
					poolB.Add(checkList[rand]);
					checkList.Remove(checkList[rand]);

					rand = UnityEngine.Random.Range(0, checkList.Count);
					poolA.Add(checkList[rand]);
					checkList.Remove(checkList[rand]);
				}
				int pos = 0;
				// Single round robin in each pool, with each pool-A fixture followed by its pool-B
				// counterpart. Five teams per pool give 10 fixtures each and 20 in all, in
				// unshuffled order. During the league stage winningTeams holds every entrant.
				for (int i = pos; i < poolA.Count; i++)
				{
					for (int j = i; j < poolA.Count; j++)
					{
						if (i != j)
						{
							leauges.Add(new League(poolA[i], poolA[j]));
							leauges.Add(new League(poolB[i], poolB[j]));
						}
					}
					if (!mPoolATable.ContainsKey(poolA[i]))
						mPoolATable.Add(poolA[i], new TeamStats());
					if (!mPoolBTable.ContainsKey(poolB[i]))
						mPoolBTable.Add(poolB[i], new TeamStats());

					if (!winningTeams.Contains(poolA[i]))
						winningTeams.Add(poolA[i]);
					if (!winningTeams.Contains(poolB[i]))
						winningTeams.Add(poolB[i]);
					pos++;
					pos = i;
				}
				break;
			case TournamentType.AsiaCup:
				// One pool with a single round robin. Eight teams give 8*7/2 = 28 fixtures, which
				// are then shuffled.
				for (int i = 0; i < teamList.Count; i++)
				{
					for (int j = i; j < teamList.Count; j++)
					{
						if (i != j)
						{
							leauges.Add(new League(teamList[i], teamList[j]));
						}
					}
					if (!mPoolATable.ContainsKey(teamList[i]))
						mPoolATable.Add(teamList[i], new TeamStats());

					if (!winningTeams.Contains(teamList[i]))
						winningTeams.Add(teamList[i]);
				}
				GlobalHelper.Shuffle(leauges);
				break;

			case TournamentType.IPL:
			case TournamentType.BigBash:
				// The pass runs twice, giving a double round robin with the same home/away order
				// both times. Eight teams give 56 fixtures and nine give 72. The ContainsKey
				// checks stop the second pass from re-adding table rows.
				for (int f = 0; f < 2; f++)
				{
					for (int i = 0; i < teamList.Count; i++)
					{
						for (int j = i; j < teamList.Count; j++)
						{
							if (i != j)
							{
								leauges.Add(new League(teamList[i], teamList[j]));
							}
						}
						if (!mPoolATable.ContainsKey(teamList[i]))
							mPoolATable.Add(teamList[i], new TeamStats());

						if (!winningTeams.Contains(teamList[i]))
							winningTeams.Add(teamList[i]);
					}
				}
				GlobalHelper.Shuffle(leauges);
				break;
		}


		// Applying the first fixture may simulate every fixture before the user's first match.
		ApplyCurrentMatch();
	}

	/// <summary>
	/// Returns the user's 1-based rank in pool A after reordering. A user who is not in pool A gets
	/// 0.
	/// </summary>
	public int GetUserPositionInPool()
	{
		if (mPoolATable.Keys.Contains(UserNation))
		{
			ReorderPointsTable();
			int pos = 0;
			foreach (KeyValuePair<Privador.GameConsts.Enums.Nation, TeamStats> pair in mPoolATable)
			{
				pos++;
				if (pair.Key == UserNation)
				{
					return pos;
				}
			}
		}
		return 0;
	}
	/// <summary>
	/// Returns up to count nations in rank order. A pool smaller than count yields fewer.
	/// </summary>
	List<Privador.GameConsts.Enums.Nation> PickTopTeam(int count, bool isInPoolA)
	{
		List<Privador.GameConsts.Enums.Nation> result = new List<Privador.GameConsts.Enums.Nation>();
		Dictionary<Privador.GameConsts.Enums.Nation, TeamStats> targetDictionary = null;
		if (isInPoolA)
			targetDictionary = mPoolATable;
		else
			targetDictionary = mPoolBTable;

		ReorderPointsTable();
		foreach (KeyValuePair<Privador.GameConsts.Enums.Nation, TeamStats> pair in targetDictionary)
		{
			result.Add(pair.Key);
			if (result.Count == count)
				break;
		}
		return result;
	}

	/// <summary>
	/// True only if the user has a fixture in the current stage's list. It becomes false once the
	/// stage's fixtures no longer include the user, because each stage rebuilds the list.
	/// </summary>
	public bool IsUserInWorldCup()
	{
		for (int i = 0; i < leauges.Count; i++)
		{
			if (leauges[i].teamA == UserNation || leauges[i].teamB == UserNation)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Another stage-transition path. From the leagues it pairs pool A's top four against pool B's
	/// in reverse order: A1 v B4, A2 v B3, A3 v B2 and A4 v B1.
	/// </summary>
	void OnStageCompleteWithQuarters()
	{
		leaugeIndex = 0;
		leauges.Clear();
		mResults.Clear();
		switch (currentState)
		{
			case Stage.Leauges:
				winningTeams.Clear();
				currentState = Stage.Quarters;
				int topPick = 4;
				List<Privador.GameConsts.Enums.Nation> poolATop = PickTopTeam(topPick, true);
				List<Privador.GameConsts.Enums.Nation> poolBTop = PickTopTeam(topPick, false);
				// Counts down through pool B while pool A counts up, and stores each pair in
				// adjacent quarters slots.
				int last = poolBTop.Count - 1;
				for (int i = 0; i < poolATop.Count; i++)
				{
					if (last >= 0)
					{
						leauges.Add(new League(poolATop[i], poolBTop[last]));

						quarters[i * 2] = poolATop[i];
						quarters[i * 2 + 1] = poolBTop[last];

						winningTeams.Add(poolATop[i]);
						winningTeams.Add(poolBTop[last--]);
					}
				}
				SaveProgression();
				ApplyCurrentMatch();
				break;
			case Stage.Quarters:
				currentState = Stage.SemiFinals;

				int topSemiFinalPick = 2;
				List<Privador.GameConsts.Enums.Nation> poolATopSemi = PickTopTeam(topSemiFinalPick, true);
				List<Privador.GameConsts.Enums.Nation> poolBTopSemi = PickTopTeam(topSemiFinalPick, false);

				if (winningTeams.Count == 4)
				{
					leauges.Add(new League(poolATopSemi[0], poolBTopSemi[1]));
					this.semifinals[0] = poolATopSemi[0];
					this.semifinals[1] = poolBTopSemi[1];

					leauges.Add(new League(poolATopSemi[1], poolBTopSemi[0]));
					this.semifinals[2] = poolATopSemi[1];
					this.semifinals[3] = poolBTopSemi[0];
				}

				int n = poolBTopSemi.Count - 1;
				for (int i = 0; i < poolATopSemi.Count; i++)
				{
					if (n >= 0)
					{
						leauges.Add(new League(poolATopSemi[i], poolBTopSemi[n]));

						quarters[i * 2] = poolATopSemi[i];
						quarters[i * 2 + 1] = poolBTopSemi[n];

						winningTeams.Add(poolATopSemi[i]);
						winningTeams.Add(poolBTopSemi[n--]);
					}
				}

				if (winningTeams.Count == 4)
				{
					leauges.Add(new League(winningTeams[0], winningTeams[1]));
					this.semifinals[0] = winningTeams[0];
					this.semifinals[1] = winningTeams[1];

					leauges.Add(new League(winningTeams[2], winningTeams[3]));
					this.semifinals[2] = winningTeams[2];
					this.semifinals[3] = winningTeams[3];
				}


				SaveProgression();
				ApplyCurrentMatch();
				break;
			// The final is scheduled only if exactly two teams survived the semi-finals.
			case Stage.SemiFinals:
				currentState = Stage.Finals;
				if (winningTeams.Count == 2)
					leauges.Add(new League(winningTeams[0], winningTeams[1]));
				SaveProgression();
				ApplyCurrentMatch();
				break;
			case Stage.Finals:
				currentState = Stage.None;
				break;
		}
	}

	/// <summary>
	/// Pairs equal ranks across pools: A1 v B1, A2 v B2, A3 v B3 and A4 v B4. Each pool needs at
	/// least four teams. winningTeams receives the teams pair by pair, so after losers are removed
	/// the survivors stay in fixture order.
	/// </summary>
	void PrepareQuarters()
	{
		currentState = Stage.Quarters;
		int topPick = 4;
		List<Privador.GameConsts.Enums.Nation> poolATop = PickTopTeam(topPick, true);
		List<Privador.GameConsts.Enums.Nation> poolBTop = PickTopTeam(topPick, false);

		for (int i = 0; i < topPick; i++)
		{
			leauges.Add(new League(poolATop[i], poolBTop[i]));
			quarters[i] = poolATop[i];
			quarters[topPick + i] = poolBTop[i];

			winningTeams.Add(poolATop[i]);
			winningTeams.Add(poolBTop[i]);
		}
	}
	/// <summary>
	/// Crosses the pools: A1 v B2 and A2 v B1. winningTeams gets [A1, B2, A2, B1], so that after
	/// the knockout removals winningTeams[0] and [1] are the two finalists.
	/// </summary>
	void PrepareSemis()
	{
		currentState = Stage.SemiFinals;

		int topSemiFinalPick = 2;
		List<Privador.GameConsts.Enums.Nation> poolATopSemi = PickTopTeam(topSemiFinalPick, true);
		List<Privador.GameConsts.Enums.Nation> poolBTopSemi = PickTopTeam(topSemiFinalPick, false);

		leauges.Add(new League(poolATopSemi[0], poolBTopSemi[1]));
		this.semifinals[0] = poolATopSemi[0];
		this.semifinals[1] = poolBTopSemi[1];

		leauges.Add(new League(poolATopSemi[1], poolBTopSemi[0]));
		this.semifinals[2] = poolATopSemi[1];
		this.semifinals[3] = poolBTopSemi[0];

		winningTeams.Add(poolATopSemi[0]);
		winningTeams.Add(poolBTopSemi[1]);

		winningTeams.Add(poolATopSemi[1]);
		winningTeams.Add(poolBTopSemi[0]);
	}

	/// <summary>
	/// Runs when leaugeIndex passes the last fixture. It clears fixtures and results, seeds the
	/// next stage from the tables or the survivors, saves, and applies the new stage's first
	/// fixture. Finals leads to None without applying anything.
	/// </summary>
	void OnStageComplete()
	{
		leaugeIndex = 0;
		leauges.Clear();
		mResults.Clear();
		switch (currentState)
		{
			case Stage.Leauges:
				winningTeams.Clear();
				// The branch depends on the static currentTournament, not on this instance's own
				// tournamentType.
				switch (currentTournament)
				{
					case TournamentType.WorldCup:

						switch (SingleTon<GameManager>.Instance.ProjectSettings.gameType)
						{
							case ProjectConfiguration.GameType.Jadeja:
								PrepareQuarters();
								break;
							case ProjectConfiguration.GameType.Dhoni:
							case ProjectConfiguration.GameType.Srilanka:
							default:
								PrepareSemis();
								break;
						}
						break;
					case TournamentType.WorldT20Cup:

						switch (SingleTon<GameManager>.Instance.ProjectSettings.gameType)
						{
							case ProjectConfiguration.GameType.Jadeja:
								PrepareSemis();
								break;
							case ProjectConfiguration.GameType.Srilanka:
							default:
								PrepareQuarters();
								break;
						}
						break;
					case TournamentType.IPL:
					case TournamentType.BigBash:
						// The top four of the single table play 1 v 2 and 3 v 4, stored in
						// quarters[0..3].
						currentState = Stage.Quarters;
						List<Privador.GameConsts.Enums.Nation> poolTop = PickTopTeam(4, true);
						leauges.Add(new League(poolTop[0], poolTop[1]));
						leauges.Add(new League(poolTop[2], poolTop[3]));
						for (int i = 0; i < 4; i++)
						{
							quarters[i] = poolTop[i];
							winningTeams.Add(poolTop[i]);
						}
						break;
					case TournamentType.AsiaCup:
						// Goes straight to semi-finals: 1 v 2 and 3 v 4 from the single table.
						currentState = Stage.SemiFinals;
						List<Privador.GameConsts.Enums.Nation> topPick = PickTopTeam(4, true);
						leauges.Add(new League(topPick[0], topPick[1]));
						leauges.Add(new League(topPick[2], topPick[3]));
						for (int i = 0; i < 4; i++)
						{
							semifinals[i] = topPick[i];
							winningTeams.Add(topPick[i]);
						}
						break;
				}

				SaveProgression();
				ApplyCurrentMatch();
				break;
			case Stage.Quarters:
				currentState = Stage.SemiFinals;

				//Determining winned sides
				if (currentTournament == TournamentType.WorldT20Cup || currentTournament == TournamentType.WorldCup)
				{
					// winningTeams holds the four quarter-final winners in fixture order. After
					// PrepareQuarters the winners of A1 v B1 and A2 v B2 meet, as do the winners
					// of A3 v B3 and A4 v B4.
					this.semifinals[0] = winningTeams[0];
					this.semifinals[1] = winningTeams[1];
					this.semifinals[2] = winningTeams[2];
					this.semifinals[3] = winningTeams[3];

					leauges.Add(new League(this.semifinals[0], this.semifinals[1]));
					leauges.Add(new League(this.semifinals[2], this.semifinals[3]));

				}
				else
				{
					// In this qualifier-style round, quarters[0] v quarters[1] and quarters[2] v
					// quarters[3] have been played, and winningTeams holds the two winners in that
					// order. The loser of the first match gets a second chance against the winner
					// of the second, and is re-added so that the final is the first match's winner
					// against this match's winner.
					if (winningTeams.Contains(quarters[0]))
					{
						leauges.Add(new League(winningTeams[1], quarters[1]));
						this.semifinals[0] = winningTeams[1];
						this.semifinals[1] = quarters[1];
						winningTeams.Add(quarters[1]);
					}
					else if (winningTeams.Contains(quarters[1]))
					{
						leauges.Add(new League(winningTeams[1], quarters[0]));
						this.semifinals[0] = winningTeams[1];
						this.semifinals[1] = quarters[0];
						winningTeams.Add(quarters[0]);
					}
				}
				SaveProgression();
				ApplyCurrentMatch();
				break;
			case Stage.SemiFinals:
				currentState = Stage.Finals;
				// The final is scheduled only if exactly two teams survived the semi-finals.
				if (winningTeams.Count == 2)
					leauges.Add(new League(winningTeams[0], winningTeams[1]));
				SaveProgression();
				ApplyCurrentMatch();
				break;
			case Stage.Finals:
				// Nothing is applied after the final, and the None stage is saved by the caller's
				// SaveProgression.
				currentState = Stage.None;
				break;
		}
	}
	/// <summary>
	/// Does nothing when the index is past the list. When the user plays, the user's nation is
	/// always set as GameManager.TeamA.
	/// </summary>
	void ApplyCurrentMatch()
	{
		if (leaugeIndex < leauges.Count)
		{
			SingleTon<GameManager>.Instance.numberOfOvers = this.numOfOvers;
			League league = leauges[leaugeIndex];
			if (league.teamA == UserNation)
			{
				SingleTon<GameManager>.Instance.TeamA = leauges[leaugeIndex].teamA;
				SingleTon<GameManager>.Instance.TeamB = leauges[leaugeIndex].teamB;
			}
			else if (league.teamB == UserNation)
			{
				SingleTon<GameManager>.Instance.TeamA = leauges[leaugeIndex].teamB;
				SingleTon<GameManager>.Instance.TeamB = leauges[leaugeIndex].teamA;
			}
			else
			{
				// The simulated result re-enters OnMatchComplete, which advances the index and
				// calls back here, so consecutive non-user fixtures are resolved in one call
				// chain.
				PlayDummyMatch(league.teamA, league.teamB);
			}
		}
	}

	/// <summary>
	/// The single entry point for every result, whether played by the user or simulated.
	/// </summary>
	public void OnMatchComplete(MatchResult result)
	{
		if (currentState == Stage.SemiFinals || currentState == Stage.Finals)
		{
			// Knockout matches cannot end level. A tied result is dropped without recording or
			// advancing, and the same fixture stays current.
			if (result.WinnerTeam.score == result.LooserTeam.score)
				return;
		}
		SaveMatch(result);
		leaugeIndex++;
		if (leaugeIndex < leauges.Count)
		{
			ApplyCurrentMatch();
		}
		else
		{
			OnStageComplete();
		}
		// Saves after every match, including after a stage transition that has already saved.
		SaveProgression();
	}

	/// <summary>
	/// Averages battingParam2 and bowlingParam2 across the team's players, then takes the mean of
	/// the two. For example, batting 70 and 50 with bowling 40 and 60 give (60 + 50) * 0.5 = 55.
	/// </summary>
	float GetTeamRating(Privador.GameConsts.Enums.Nation team)
	{
		var playerIDs = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(team, true);
		var teamParams = SingleTon<DataManager>.Instance.GetPlayersData(playerIDs, false);

		float batAvg = 0, bowlAvg = 0;
		foreach (var param in teamParams)
		{
			batAvg += param.Value.battingParam2;
			bowlAvg += param.Value.bowlingParam2;
		}
		return (batAvg / teamParams.Count + bowlAvg / teamParams.Count) * 0.5f;
	}

	void PlayDummyMatch(Privador.GameConsts.Enums.Nation team1, Privador.GameConsts.Enums.Nation team2)
	{

		float rating1 = GetTeamRating(team1);
		float rating2 = GetTeamRating(team2);
		// A coin flip for whether the loser batted second. The winner's isChasing flag is always
		// the opposite.
		bool isChase = UnityEngine.Random.Range(0, 100) % 2 == 0;

		MatchResult matchResult = new MatchResult();
		//calculate Probability of Team 1 winning:
		float totalStrength = rating1 + rating2;
		// After normalising, rating1 is team 1's win probability. For example, ratings 60 and 40
		// give 0.6, and randomValue takes 100 steps from 0.00 to 0.99, so 60 of them favour team
		// 1.
		rating1 = rating1 / totalStrength;
		rating2 = rating2 / totalStrength;
		float randomValue = UnityEngine.Random.Range(0, 100) / 100.0f;

		int totalNumOfBallInMatch = numOfOvers * 6;
		// The integer Range excludes its maximum, so the winner loses 4 to 10 wickets and the
		// loser 6 to 10.
		int winnerWickets = UnityEngine.Random.Range(4, 11);
		if (winnerWickets > 10)
		{
			winnerWickets = 10;
		}
		int loserWickets = UnityEngine.Random.Range(6, 11);
		if (loserWickets > 10)
		{
			loserWickets = 10;
		}

		// An all-out side uses between three quarters of the innings and all of it. With 5 overs
		// that is 22 to 30 balls after truncation. Otherwise the side bats the full innings.
		int winnerBalls = winnerWickets == 10 ? (int)UnityEngine.Random.Range(totalNumOfBallInMatch * 3 / 4.0f, totalNumOfBallInMatch) : totalNumOfBallInMatch;
		int loserBalls = loserWickets == 10 ? (int)UnityEngine.Random.Range(totalNumOfBallInMatch * 3 / 4.0f, totalNumOfBallInMatch) : totalNumOfBallInMatch;

		// Between 4 and 15 runs per over. With 5 overs the score is 20 to 75.
		int totalScore = numOfOvers * UnityEngine.Random.Range(4, 16);
		if (randomValue < rating1)
		{
			matchResult.SetWinnerDetails(team1, totalScore, winnerWickets, winnerBalls, isChase == false);
			// The loser scores from 75% of the winner's total up to total minus 2. For a total of
			// 60 that is 45 to 58. With at least one over the loser always finishes below the
			// winner, so simulated matches never tie.
			matchResult.SetLooserDetails(team2, UnityEngine.Random.Range(totalScore * 3 / 4, totalScore - 1), loserWickets, loserBalls, isChase);
		}
		else
		{
			matchResult.SetWinnerDetails(team2, totalScore, winnerWickets, winnerBalls, isChase == false);
			matchResult.SetLooserDetails(team1, UnityEngine.Random.Range(totalScore * 3 / 4, totalScore - 1), loserWickets, loserBalls, isChase);
		}
		OnMatchComplete(matchResult);
	}

	/// <summary>
	/// Rebuilds both pool dictionaries in rank order. PickTopTeam, GetUserPositionInPool and the
	/// team-list getters depend on this order.
	/// </summary>
	void ReorderPointsTable()
	{
		//reorder PoolA Table
		IOrderedEnumerable<KeyValuePair<Privador.GameConsts.Enums.Nation, TeamStats>> byRunRate = from pair in mPoolATable orderby pair.Value.average descending select pair;
		// LINQ ordering is stable, so sorting by points after sorting by run rate ranks teams on
		// points, with equal points broken by higher average.
		IOrderedEnumerable<KeyValuePair<Privador.GameConsts.Enums.Nation, TeamStats>> sortedCountries = from pair in byRunRate orderby pair.Value.points descending select pair;
		// Assigns new dictionary objects, so earlier references to the old tables no longer see
		// rank order.
		mPoolATable = sortedCountries.ToDictionary(t => t.Key, t => t.Value);

		//reorder PoolB Table
		byRunRate = from pair in mPoolBTable orderby pair.Value.average descending select pair;
		sortedCountries = from pair in byRunRate orderby pair.Value.points descending select pair;
		mPoolBTable = sortedCountries.ToDictionary(t => t.Key, t => t.Value);
	}

	/// <summary>
	/// Updates both teams' table rows, removes a knockout loser from the survivors, records the
	/// result and re-ranks the tables. Both nations must be in a pool table.
	/// </summary>
	void SaveMatch(MatchResult data)
	{

		//Calculate RunRate
		float avg = (float)data.WinnerTeam.score / (float)data.WinnerTeam.ballPlayed;
		// Net rate is runs per ball, where the batting side's own balls are set against the
		// opponent's full innings. For example, the winner's 60 off 30 balls minus the loser's 50
		// / 30 gives 2.0 - 1.667 = 0.333.
		float oppAvg = data.LooserTeam.score / (numOfOvers * 6.0f);
		float net = avg - oppAvg;

		//update stats
		TeamStats wTeamStats = null;
		TeamStats lTeamStats = null;

		if (mPoolATable.ContainsKey(data.WinnerTeam.team))
			wTeamStats = mPoolATable[data.WinnerTeam.team];
		else if (mPoolBTable.ContainsKey(data.WinnerTeam.team))
			wTeamStats = mPoolBTable[data.WinnerTeam.team];
		else
			Debug.Log(data.WinnerTeam.team + "not found in any pool");

		if (mPoolATable.ContainsKey(data.LooserTeam.team))
			lTeamStats = mPoolATable[data.LooserTeam.team];
		else if (mPoolBTable.ContainsKey(data.LooserTeam.team))
			lTeamStats = mPoolBTable[data.LooserTeam.team];
		else
			Debug.Log(data.LooserTeam.team + "not found in any pool");

		// Equal scores count as a tie, and both sides get a point.
		if (data.WinnerTeam.score == data.LooserTeam.score)
		{
			wTeamStats.points = wTeamStats.points + 1;
			wTeamStats.matchesTie++;
		}
		else
		{
			wTeamStats.points = wTeamStats.points + 2;
			wTeamStats.matchesWon++;
		}

		// The count is raised before the mean update so that the current match is included. For
		// example, an average of 0.2 after one match and a net of 0.4 in the second give 0.2 +
		// (0.4 - 0.2) / 2 = 0.3.
		wTeamStats.matchesPlayed = wTeamStats.matchesPlayed + 1;
		// The run rate is the mean of the team's match figures, so the table ranks on the whole
		// tournament.
		wTeamStats.average += (net - wTeamStats.average) / wTeamStats.matchesPlayed;

		lTeamStats.matchesPlayed = lTeamStats.matchesPlayed + 1;
		if (data.WinnerTeam.score == data.LooserTeam.score)
		{
			lTeamStats.points = lTeamStats.points + 1;
			lTeamStats.matchesTie++;
		}
		else
			lTeamStats.matchesLost++;

		//Calculate RunRate
		avg = (float)data.LooserTeam.score / (float)data.LooserTeam.ballPlayed;
		// With the same figures the loser gets 50 / 28 - 60 / 30 = 1.786 - 2.0 = -0.214.
		oppAvg = data.WinnerTeam.score / (numOfOvers * 6.0f);
		net = avg - oppAvg;
		lTeamStats.average += (net - lTeamStats.average) / lTeamStats.matchesPlayed;

		// In the league stage winningTeams lists every entrant and nobody is removed. In any
		// knockout stage the loser drops out, so the list shrinks to the teams still alive.
		if (winningTeams.Contains(data.LooserTeam.team))
			if (currentState == Stage.Quarters || currentState == Stage.SemiFinals || currentState == Stage.Finals)
			{
				winningTeams.Remove(data.LooserTeam.team);
			}

		// The result is stored before re-ranking, and the stage's results list keeps matches in
		// the order they were played.
		mResults.Add(data);
		ReorderPointsTable();
	}
}
