/*
 * Wraps PlayerPrefs reads and writes for each saved setting under a fixed string key. These cover
 * the previous scene, the rating flag, scores, the daily and periodic box times and types, bottle
 * stats, the selected table and background, coins, item JSON and a throw counter. When a key is
 * missing, getters return PlayerPrefs defaults of 0, 0f or an empty string. The two box-type
 * getters are the exception: they default to 1 and 0. Nothing here calls PlayerPrefs.Save.
 */
using UnityEngine;

public static class PlayerPrefsData
{
    public struct BottleData
    {
        public int id;
        public string Name;
        public float BaseForce;
        public float BaseTorque;
    }

    /// <summary>
    /// BottleData is a struct, so GetBottleData returns a copy of this buffer, and callers cannot
    /// change the cached fields through it.
    /// </summary>
    private static BottleData _savedBottleData;

    public static string GetPreviousScene()
    {
        return PlayerPrefs.GetString("previousScene");
    }

    public static void SavePreviousScene(string scene)
    {
        PlayerPrefs.SetString("previousScene", scene);
    }

    /// <summary>
    /// Returns 0 until SaveRatingWindowShowed has run and 1 afterwards; nothing here sets it back.
    /// </summary>
    public static int GetRatingWindowShowed()
    {
        return PlayerPrefs.GetInt("ratingWindow");
    }

    public static void SaveRatingWindowShowed()
    {
        PlayerPrefs.SetInt("ratingWindow", 1);
    }

    public static int GetBestScore()
    {
        return PlayerPrefs.GetInt("bestScore");
    }

    public static void SaveBestScore(int score)
    {
        PlayerPrefs.SetInt("bestScore", score);
    }

    public static int GetDailyBoxScore()
    {
        return PlayerPrefs.GetInt("dailyBoxScore");
    }

    public static void SaveDailyBoxScore(int score)
    {
        PlayerPrefs.SetInt("dailyBoxScore", score);
    }

    /// <summary>
    /// The caller formats this time string, and this class never parses it.
    /// </summary>
    public static string GetDailyBoxOpenTime()
    {
        return PlayerPrefs.GetString("dailyBox");
    }

    public static void SaveDailyBoxOpenTime(string time)
    {
        PlayerPrefs.SetString("dailyBox", time);
    }
    
    public static int GetDailyBoxType()
    {
        // Defaults to 1, the code SaveDailyBoxType writes for caja_roja.
        return PlayerPrefs.GetInt("dailyType",1);
    }

    /// <summary>
    /// Only four kinds map to a code: amarilla 0, roja 1, verde 2 and azul 3. Any other kind leaves
    /// the stored value unchanged.
    /// </summary>
    public static void SaveDailyBoxType(LoadOpenBoxCanvas.boxes box)
    {
        switch (box)
        {
            case LoadOpenBoxCanvas.boxes.caja_amarilla:                     
                PlayerPrefs.SetInt("dailyType", 0);
                break;
            case LoadOpenBoxCanvas.boxes.caja_roja:                     
                PlayerPrefs.SetInt("dailyType", 1);
                break;
            case LoadOpenBoxCanvas.boxes.caja_verde:                     
                PlayerPrefs.SetInt("dailyType", 2);
                break;
            case LoadOpenBoxCanvas.boxes.caja_azul:                     
                PlayerPrefs.SetInt("dailyType", 3);
                break;
        }
    }
    
        
    public static string GetPeriodicBoxOpenTime()
    {
        return PlayerPrefs.GetString("periodicBox");
    }

    public static void SavePeriodicBoxOpenTime(string time)
    {
        PlayerPrefs.SetString("periodicBox", time);
    }
    
    public static int GetPeriodicBoxType()
    {
        // Defaults to 0, the code for caja_amarilla.
        return PlayerPrefs.GetInt("periodicType",0);
    }

    public static void SavePeriodicBoxType(LoadOpenBoxCanvas.boxes box)
    {
        switch (box)
        {
            case LoadOpenBoxCanvas.boxes.caja_amarilla:                     
                PlayerPrefs.SetInt("periodicType", 0);
                break;
            case LoadOpenBoxCanvas.boxes.caja_roja:                     
                PlayerPrefs.SetInt("periodicType", 1);
                break;
            case LoadOpenBoxCanvas.boxes.caja_verde:                     
                PlayerPrefs.SetInt("periodicType", 2);
                break;
            case LoadOpenBoxCanvas.boxes.caja_azul:                     
                PlayerPrefs.SetInt("periodicType", 3);
                break;
        }
    }

    /// <summary>
    /// Missing keys read as 0, an empty string and 0f, so before anything saves a bottle the result
    /// has id 0 and no name.
    /// </summary>
    public static BottleData GetBottleData()
    {
        _savedBottleData.id = PlayerPrefs.GetInt("bottleId");
        _savedBottleData.Name = PlayerPrefs.GetString("bottleName");
        _savedBottleData.BaseForce = PlayerPrefs.GetFloat("bottleForce");
        _savedBottleData.BaseTorque = PlayerPrefs.GetFloat("bottleTorque");
        return _savedBottleData;
    }

    public static void SaveBottleData(int id, string name, float force, float torque)
    {
        PlayerPrefs.SetInt("bottleId", id);
        PlayerPrefs.SetString("bottleName", name);
        PlayerPrefs.SetFloat("bottleForce", force);
        PlayerPrefs.SetFloat("bottleTorque", torque);
    }

    public static string GetTable()
    {
        return PlayerPrefs.GetString("selectedTable");
    }
    public static void SaveTable(string table)
    {
        PlayerPrefs.SetString("selectedTable", table);
    }
    
    public static string GetBackground()
    {
        return PlayerPrefs.GetString("selectedBackground");
    }
    public static void SaveBackground(string bg)
    {
        PlayerPrefs.SetString("selectedBackground", bg);
    }

    public static int GetCoins()
    {
        return PlayerPrefs.GetInt("coins");
    }

    public static void SaveCoins(int coins)
    {
        PlayerPrefs.SetInt("coins", coins);
    }

    public static string GetLoadItems()
    {
        return PlayerPrefs.GetString("loadItems");
    }

    public static void SaveLoadItems(string items)
    {
        PlayerPrefs.SetString("loadItems", items);
    }

    /// <summary>
    /// The default min of 0 resets the counter, and any other value adds one to it; for example,
    /// with 4 stored, SaveThrows(1) stores 5.
    /// </summary>
    public static void SaveThrows(int min=0)
    {
        if (min == 0)
        {
            PlayerPrefs.SetInt("throws",0);
            return;
        }
        int toThrows = PlayerPrefs.GetInt("throws", 0);
        toThrows++;
        PlayerPrefs.SetInt("throws",toThrows);
    }
    public static int GetThrows()
    {
        return PlayerPrefs.GetInt("throws");
    }
}
