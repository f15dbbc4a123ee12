/*
 * Keeps game progress in static arrays and fields, fills them with defaults in Start, and stores
 * them in a binary file under the persistent data path. Start sets the defaults, replaces them
 * from the file through Load_Data when the file exists, and then writes them back with Save_Data,
 * so the file always exists afterwards. Unlock_Nextlevel opens the following level, records its
 * name in Game_Manager.next_level, and saves. Saving and loading both go through a nested
 * playerData copy, and loading accepts only the types that PlayerDataBinder names.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SocialPlatforms;
using System;
using System.Reflection;
using UnityEngine;

public class Data_Utility : MonoBehaviour
{

    /// <summary>
    /// The first Start to run sets this; any later instance destroys its own game object.
    /// </summary>
    public static Data_Utility instance = null;
    [HideInInspector]
    public static int[] _Player;

    [HideInInspector]
    public static int Current_Player;

    /// <summary>
    /// Sets the length of _Player when Start runs, and Save_Data writes an array of that length.
    /// </summary>
    public int Total_Players = 6;

    public static int[] _PlayerDrift;
    [HideInInspector]
    public static int PlayerCurrentDrift;

    /// <summary>
    /// Sets the length of _Level; Unlock_Nextlevel writes indices up to 9, so this must stay at
    /// least 10.
    /// </summary>
    public int Total_Levels = 10;
    public static int[] _Level;
    public static int _Current_Level;

    public static int Total_Cash;
    [HideInInspector]
    public bool isShowAds = true;
    [HideInInspector]
    public int quality_value;

    [HideInInspector]
    public string removeAdsId = "remove_ads";

    [HideInInspector]
    public string purchase_all_carsId = "purchase_all_cars";

    [HideInInspector]
    public bool isRealPurchase = true;

    [HideInInspector]
    public string test_purchaseId = "android.test.purchased";

    [HideInInspector]
    public bool isAll_CarPurchased;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
            // The object is detached from its parent because DontDestroyOnLoad only works on root
            // objects.
            transform.SetParent(null);
            DontDestroyOnLoad(gameObject);
        }
        else
            DestroyImmediate(gameObject);


        // Only index 0 starts at 1; every other entry starts at 0.
        _Player = new int[Total_Players];

        for (int i = 0; i < _Player.Length; i++)
        {
            if (i == 0)
            {
                _Player[i] = 1;
            }
            else
            {
                _Player[i] = 0;
            }
        }

        _Level = new int[Total_Levels];
        for (int i = 0; i < _Level.Length; i++)
        {
            if (i == 0)
            {
                _Level[i] = 1;
            }
            else
            {
                _Level[i] = 0;
            }
        }
        // Gives three slots per player plus one; with 6 players that makes 19 entries, and indices
        // 0, 3, 6, 9, 12, 15 and 18 start at 1.
        _PlayerDrift = new int[_Player.Length * 3 + 1];
        for (int i = 0; i < _PlayerDrift.Length; i++)
        {
            _PlayerDrift[i] = 0;
            if (i % 3 == 0)
            {
                _PlayerDrift[i] = 1;
            }
        }
        PlayerCurrentDrift = 0;
        Current_Player = 0;
        Total_Cash = 0;
        _Current_Level = 0;
        isShowAds = true;
        isAll_CarPurchased = false;
        // Load runs after the defaults, so saved values replace them only when the file exists;
        // the save that follows creates the file on the first run.
        Load_Data();
        Save_Data();
    }
    /// <summary>
    /// The names "Level0" to "Level8" open the next index; any other name changes nothing, but the
    /// data is still saved and reloaded.
    /// </summary>
    public void Unlock_Nextlevel(string level_name)
    {

        switch (level_name)
        {
            case "Level0":
                _Level[1] = 1;
                Game_Manager.next_level = "Level1";
                break;

            case "Level1":
                _Level[2] = 1;
                Game_Manager.next_level = "Level2";
                break;

            case "Level2":
                _Level[3] = 1;
                Game_Manager.next_level = "Level3";
                break;

            case "Level3":
                _Level[4] = 1;
                Game_Manager.next_level = "Level4";
                break;

            case "Level4":
                _Level[5] = 1;
                Game_Manager.next_level = "Level5";
                break;

            case "Level5":
                _Level[6] = 1;
                Game_Manager.next_level = "Level6";
                break;

            case "Level6":
                _Level[7] = 1;
                Game_Manager.next_level = "Level7";
                break;

            case "Level7":
                _Level[8] = 1;
                Game_Manager.next_level = "Level8";
                break;

            case "Level8":
                _Level[9] = 1;
                Game_Manager.next_level = "Level9";
                break;

        }
        Save_Data();
        // Reloading reads back the file that was just written, so memory matches the disk.
        Load_Data();
    }


    #region Serializable Section

    [System.Serializable]
    class playerData
    {
        public int[] _p;
        public int[] lev;
        public int[] PD;
        public int PD1, PD2, PD3, PD4, PD5, PD6, PD7, PD8, PD9, PD10, PD11, PD12, PD13, PD14, PD15, PD16, PD17, PD18;
        public int C_P;
        public int PCD;
        public int t_C;
        public int sou;
        public int mus;
        public int q;
        public int c_l;
        public bool isa;
        public bool is_ap;
    }

    /// <summary>
    /// Restricts deserialization to playerData and int arrays; any other type name in the file
    /// makes Deserialize throw a SerializationException.
    /// </summary>
    sealed class PlayerDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(playerData).FullName)
                return typeof(playerData);
            if (typeName == typeof(int[]).FullName)
                return typeof(int[]);
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

    public void Save_Data()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates an existing save, so each call replaces the whole file.
        FileStream file = File.Create(Application.persistentDataPath + "/DriftCarRacing.dat");
        playerData dataFile = new playerData();
        // The arrays are copied into new ones, so the serialized object holds a snapshot of the
        // statics as they are at this moment.
        dataFile._p = new int[_Player.Length];
        dataFile.lev = new int[_Level.Length];
        dataFile.PD = new int[_PlayerDrift.Length];
        Array.Copy(_Player, dataFile._p, _Player.Length);
        Array.Copy(_Level, dataFile.lev, _Level.Length);
        Array.Copy(_PlayerDrift, dataFile.PD, _PlayerDrift.Length);
        dataFile.C_P = Current_Player;
        dataFile.PCD = PlayerCurrentDrift;
        dataFile.t_C = Total_Cash;
        dataFile.c_l = _Current_Level;
        dataFile.isa = isShowAds;
        dataFile.is_ap = isAll_CarPurchased;
        dataFile.q = quality_value;
        bf.Serialize(file, dataFile);
        file.Close();
    }

    public void Load_Data()
    {
        if (File.Exists(Application.persistentDataPath + "/DriftCarRacing.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new PlayerDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/DriftCarRacing.dat", FileMode.Open);
            playerData dataFile = (playerData)bf.Deserialize(file);
            file.Close();
            // The copies use the saved lengths, so the arrays built in Start must be at least as
            // long as the saved ones or Array.Copy throws.
            Array.Copy(dataFile._p, _Player, dataFile._p.Length);
            Array.Copy(dataFile.lev, _Level, dataFile.lev.Length);
            Array.Copy(dataFile.PD, _PlayerDrift, dataFile.PD.Length);
            Current_Player = dataFile.C_P;
            PlayerCurrentDrift = dataFile.PCD;
            Total_Cash = dataFile.t_C;
            _Current_Level = dataFile.c_l;
            isShowAds = dataFile.isa;
            isAll_CarPurchased = dataFile.is_ap;
            quality_value = dataFile.q;
        }
        else
            Debug.LogError("File DriftCarRacing.dat Not Found!");
    }
    #endregion
    public void _get_Values()
    {

    }
}
