using System.Collections.Generic;
using System.Linq;
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;

/// <summary>
/// The game's data: the store's items (Resources/JSONData/StoreData) and the teams with their
/// players (Resources/JSONData/Teams). Both are read when the manager wakes.
/// </summary>
public class DataManager : SingleTon<DataManager>
{
    [System.Serializable]
    public class StoreData
    {
        public string name;
        public StoreITemType ItemType;
        public int price;
    }

    [System.Serializable]
    public class PlayerData
    {
        public int id;
        public string name;
        public PlayerType playerType;
        public float battingParam1;
        public float bowlingParam1;
        public float battingParam2;
        public float bowlingParam2;
        // The match: the team, shirt number and styles.
        public Nation nation;
        public int jersyNo;
        public BattingStyle battingStyle;
        public BowlingStyle bowlingStyle;

        public string GetName()
        {
            return name;
        }
    }

    [System.Serializable]
    public class TeamData
    {
        public Nation nation;
        public string displayName;
        // International, IPL or BigBash.
        public string league;
        public List<PlayerData> players = new List<PlayerData>();
    }

    [System.Serializable]
    class StoreFile { public List<StoreData> items = new List<StoreData>(); }

    [System.Serializable]
    class TeamsFile { public List<TeamData> teams = new List<TeamData>(); }

    List<TeamData> _teams = new List<TeamData>();
    Dictionary<int, PlayerData> _players = new Dictionary<int, PlayerData>();

    private void Awake()
    {
        DoNotDestroyOnLoad = true;
        LoadStoreData();
        LoadTeams();
    }

    public void LoadStoreData()
    {
        TextAsset file = Resources.Load<TextAsset>("JSONData/StoreData");
        SingleTon<GameManager>.Instance.StoreInfo = file == null ? new List<StoreData>() : JsonUtility.FromJson<StoreFile>(file.text).items;
    }

    void LoadTeams()
    {
        TextAsset file = Resources.Load<TextAsset>("JSONData/Teams");
        _teams = file == null ? new List<TeamData>() : JsonUtility.FromJson<TeamsFile>(file.text).teams;
        foreach (TeamData team in _teams)
        {
            team.players.ForEach(p => p.nation = team.nation);
        }
        _players = _teams.SelectMany(t => t.players).ToDictionary(p => p.id);
    }

    /// <summary>
    /// The item whose id is the index, or null for an unknown id.
    /// </summary>
    public StoreData GetStoreData(int id)
    {
        List<StoreData> items = SingleTon<GameManager>.Instance.StoreInfo;
        return id >= 0 && id < items.Count ? items[id] : null;
    }

    /// <summary>
    /// The international teams; with withoutCustom false the user's custom team follows them.
    /// </summary>
    public List<Nation> GetAvailableTeams(bool withoutCustom)
    {
        List<Nation> teams = GetTeams("International");
        if (!withoutCustom)
        {
            teams.Add(Nation.Custom);
        }
        return teams;
    }

    public List<Nation> GetIPLTeams()
    {
        return GetTeams("IPL");
    }

    public List<Nation> GetBigBashTeams()
    {
        return GetTeams("BigBash");
    }

    List<Nation> GetTeams(string league)
    {
        return _teams.Where(t => t.league == league).Select(t => t.nation).ToList();
    }

    public string GetTeamDisplayName(Nation team)
    {
        TeamData data = _teams.FirstOrDefault(t => t.nation == team);
        return data != null ? data.displayName : team.ToString();
    }

    /// <summary>
    /// The team's squad, or its first eleven; empty for a team the data does not hold.
    /// </summary>
    public List<int> GetPlayerIDsInTeam(Nation team, bool playingEleven = false)
    {
        TeamData data = _teams.FirstOrDefault(t => t.nation == team);
        if (data == null)
        {
            return new List<int>();
        }
        IEnumerable<int> ids = data.players.Select(p => p.id);
        return (playingEleven ? ids.Take(11) : ids).ToList();
    }

    /// <summary>
    /// The players of the given ids that the data holds, by id; reload reads the file again first.
    /// </summary>
    public Dictionary<int, PlayerData> GetPlayersData(List<int> ids, bool reload = false)
    {
        if (reload)
        {
            LoadTeams();
        }
        Dictionary<int, PlayerData> result = new Dictionary<int, PlayerData>();
        foreach (int id in ids)
        {
            if (_players.ContainsKey(id) && !result.ContainsKey(id))
            {
                result.Add(id, _players[id]);
            }
        }
        return result;
    }
}
