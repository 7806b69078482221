/*
 * Keeps the player's save data in memory and writes it through SaveGameFree's JSON saver each time
 * a property changes. InitGameData must run before any property, GetReward or other user, because
 * until then the data and the reward table are null. It also answers two lookups: rewards by
 * leftover-star count from a Resources JSON table, and target scores computed per level.
 */
using UnityEngine;
using LitJson;
using SaveGameFree;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// 用于读取奖励配置
    /// </summary>
    private JsonData rewardsData;

    /// <summary>
    /// 游戏数据对象
    /// </summary>
    private GameData m_gameData;

    /// <summary>
    /// 游戏数据保存的文件名
    /// </summary>
    private string dataFileName = "PopStarGameData";
    public int historyHighestScore
    {
        get
        {
            return m_gameData.highScore;
        }
        set
        {
            // The score is posted to the leaderboard only if the player is signed in. The local
            // value is stored and saved either way.
            GGPlayGamesWrapper.PostScore(value,"YOUR_LEADERBOARD_ID");
            m_gameData.highScore = value;
            SaveGameData();
        }
    }

    public int brushCount
    {
        get
        {
            return m_gameData.brushCount;
        }
        set
        {
            m_gameData.brushCount = value;
            SaveGameData();
        }
    }

    public int exchangeCount
    {
        get
        {
            return m_gameData.exchangeCount;
        }
        set
        {
            m_gameData.exchangeCount = value;
            SaveGameData();
        }
    }

    public int hammerCount
    {
        get
        {
            return m_gameData.hammerCount;
        }
        set
        {
            m_gameData.hammerCount = value;
            SaveGameData();
        }
    }

    private bool isFirstGame
    {
        get
        {
            return m_gameData.isFirstGame;
        }
        set
        {
            m_gameData.isFirstGame = value;
            SaveGameData();
        }
    }

    public bool isAudioEnabled
    {
        get
        {
            return m_gameData.isAudioEnabled;
        }
        set
        {
            m_gameData.isAudioEnabled = value;
            SaveGameData();
        }
    }

    /// <summary>
    /// 初始化游戏数据
    /// </summary>
    public void InitGameData()
    {
        m_gameData = new GameData();
        Saver.Initialize(FormatType.JSON);
        // Whatever Load returns replaces the freshly constructed object.
        m_gameData = Saver.Load<GameData>(dataFileName);
        if (m_gameData.isFirstGame)
        {
            // Seeds three of each tool on the first run. Each setter saves, so this block writes
            // the file four times and finally clears the first-game flag.
            brushCount = 3;
            exchangeCount = 3;
            hammerCount = 3;
            isFirstGame = false;
        }
        rewardsData = LoadRewardConfig();
    }

    /// <summary>
    /// 保存游戏信息至本地文件
    /// </summary>
    public void SaveGameData()
    {
        Saver.Save(m_gameData, dataFileName);
    }


    /// <summary>
    /// Scans every entry in the reward table. When several entries share the same leaveStars value,
    /// the last one wins. A size with no entry returns 0.
    /// </summary>
    public int GetReward(int size)
    {
        int reward = 0;
        foreach (JsonData data in rewardsData)
        {
            if (size == (int)data["leaveStars"])
            {
                reward = (int)data["reward"];
            }
        }
        return reward;
    }

    private JsonData LoadRewardConfig()
    {
        TextAsset text = Resources.Load("RewardConfig")as TextAsset;
        // RewardConfig must be a JSON object with a "rewards" array whose items have integer
        // "leaveStars" and "reward" fields. A missing asset makes text null, and this line throws.
        JsonData jsonData = JsonMapper.ToObject(text.text);
        return jsonData["rewards"];
    }

    /// <summary>
    /// Target scores by level: 1 needs 1000 and 2 needs 3000. Levels 3 to 10 add 3000 per level, so
    /// level 3 needs 6000 and level 10 needs 27000. Above that each level adds 4000, so level 11
    /// needs 31000.
    /// </summary>
    public int GetTargetScore(int level)
    {
        int score = 0;
        if (level == 1)
        {
            score = 1000;
        }
        else if (level == 2)
        {
            score = 3000;
        }
        else if (level>=3&&level<=10)
        {
            score = 3000 + 3000 * (level - 2);
        }
        else 
        {
            score = 27000+4000 * (level -10);
        }
        return score;

    }
}
