/*
 * Holds the pack description parsed from remote JSON and flattens every pack into three parallel
 * lists indexed by global level number: level resource names, primary colours and secondary
 * colours. Each pack's colours are repeated once per level it contains, and the colour lists are
 * then shifted by one entry.
 */
using System.Collections.Generic;
using UnityEngine;

/* 
 * Class for retrieving in levelPacksConfig, sending the index of the pack that should be returned. 
 * It also does the pretreatment of the levelNames to be loaded in the game.
 */
[System.Serializable]
public class LevelPack
{
    public int packId;
    public Color32 colorPrimaryPack;
    public Color32 colorSecundaryPack;
    public List<string> levels = new List<string>();
}

public class LevelPackLoader
{
    GameManager _gameManager;
    RemoteConfig _remoteConfig;
    LevelPack levelPack = new LevelPack();
    public List<string> levelNames = new List<string>();
    public List<Color> colorPrimaryPack = new List<Color>();
    public List<Color> colorSecundaryPack = new List<Color>();

    public LevelPackLoader(GameManager gameManager, RemoteConfig remoteConfig)
    {
        GameManager = gameManager;
        RemoteConfig = _gameManager._remoteConfig;
        SaveLevelsIndexInList();
    }

    public GameManager GameManager
    {
        get { return _gameManager; }
        set { _gameManager = value; }
    }

    public RemoteConfig RemoteConfig
    {
        get { return _remoteConfig; }
        set { _remoteConfig = value; }
    }
    public LevelPack LoadLevelPackConfig(int packIndex)
    {
        // Each call parses the pack's JSON again; SaveLevelsIndexInList calls it several times per
        // level.
        return JsonUtility.FromJson<LevelPack>(_remoteConfig.GetPackJson(packIndex));
    }
    public int GetPacksCount()
    {
        return _remoteConfig.GetNumberOfPacks();
    }

    private void SaveLevelsIndexInList()
    {
        for(int packIndex = 0; packIndex < GetPacksCount(); packIndex++)
        {
            for (int levelIndex = 0; levelIndex < LoadLevelPackConfig(packIndex).levels.Count; levelIndex++)
            {
                levelNames.Add(LoadLevelPackConfig(packIndex).levels[levelIndex]);
                colorPrimaryPack.Add(LoadLevelPackConfig(packIndex).colorPrimaryPack);
                colorSecundaryPack.Add(LoadLevelPackConfig(packIndex).colorSecundaryPack);
            }
        }
        MakeChangeColorIn10();
    }
    public int CountLevels()
    { 
        return levelNames.Count;
    }


    /// <summary>
    /// Drops the first colour and repeats the last, which moves every colour one level earlier
    /// while keeping the lists as long as levelNames. With two packs of 10 levels, indices 0 to 8
    /// keep the first pack's colours, and index 9, shown as level 10, already uses the second
    /// pack's.
    /// </summary>
    public void MakeChangeColorIn10()
    {
        colorPrimaryPack.RemoveAt(0);
        colorPrimaryPack.Add(colorPrimaryPack[colorPrimaryPack.Count - 1]);

        colorSecundaryPack.RemoveAt(0);
        colorSecundaryPack.Add(colorSecundaryPack[colorSecundaryPack.Count - 1]);
    }
}
