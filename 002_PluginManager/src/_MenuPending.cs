// TEMPORARY (menu branch): the mode managers' members the menu calls, until the contest branch
// that owns these classes is merged.
using System.Collections.Generic;
using Privador;

public class StoryModeManager : SingleTon<StoryModeManager>
{
    public int StoryModeCurrentIndex
    {
        get { return SaveManager.GetInt("StoryModeIndex", 0); }
        set { SaveManager.SetInt("StoryModeIndex", value); }
    }

    public List<object> storyModeChallenges = new List<object>();

    public void StartStoryMode(bool isContest)
    {
        SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Story;
        SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
    }
}

public class SeriesModeConfig
{
    public enum SeriesName { IndVsAus, IndVsNZ, IndVsEng, IPLChallenge, ContestTask, ChallengeFriend }
}

public class SeriesModeManager : SingleTon<SeriesModeManager>
{
    public SeriesModeConfig.SeriesName currentSeries;

    public int SeriesModeCurrentIndex
    {
        get { return SaveManager.GetInt("SeriesModeIndex" + currentSeries, 0); }
        set { SaveManager.SetInt("SeriesModeIndex" + currentSeries, value); }
    }

    public void SetSeriesMode(SeriesModeConfig.SeriesName series)
    {
        currentSeries = series;
    }

    public void StartSeriesMode(bool isContest)
    {
        SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Series;
        SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
    }
}

public class SuperSixesModeManager : SingleTon<SuperSixesModeManager>
{
}
