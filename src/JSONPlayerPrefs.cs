using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class JSONPlayerPrefs : MonoBehaviour {
    [System.NonSerialized]
    public static JSONObject saveData;

    [System.NonSerialized]
    public static FileStream fileStream;

    [System.NonSerialized]
    public static JSONPlayerPrefs instance;


    //called before the game boots
    public virtual void Awake () 
    {
        //look for a previous instance of this node
        if (instance == null) 
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            Load();
        } 
        else if (instance != this) 
        {
            Destroy(this.gameObject);
        } 
    }
    
	public static void Load()
    {
        // The save lives beside the game data folder; Save writes to a sibling file and renames it
        // to this name.
        string saveFileLocation = Application.dataPath + "/save data.txt";
        // OpenOrCreate means a first run yields an empty file, which falls through to a fresh
        // empty object below.
        fileStream = File.Open(saveFileLocation, FileMode.OpenOrCreate);
        byte[] fileByteData = new byte[fileStream.Length];
        // A single Read call is taken as the whole file; bytesRead of zero is the only signal for
        // a new save.
        int bytesRead = fileStream.Read(fileByteData, 0, (int)fileStream.Length);

        //parse the extracted data if it exists, create a new one if it doesn't
        if (bytesRead > 0)
        {
            string loadData = Encoding.UTF8.GetString(fileByteData);
            saveData = JSONObject.Parse(loadData);
        }
        else
        {
            saveData = new JSONObject();
        }

        //close the file and dispose of the memory
        fileStream.Dispose();
    }
    
	/// <summary>
	/// Writes the full JSON to a temporary file first so an interrupted write leaves the previous
	/// save in place.
	/// </summary>
	public static void Save()
    {
        string saveFileLocation = Application.dataPath + "/save data_new.txt";
        string saveFileLocation2 = Application.dataPath + "/save data.txt";

        string savedString = saveData.ToString();
        byte[] fileByteData = Encoding.UTF8.GetBytes(savedString);
        
        //open the file and overwrite its content
        fileStream = File.Open(saveFileLocation, FileMode.Create);
        fileStream.Write(fileByteData, 0, fileByteData.Length);

        //flush the data from memory and free the operating system's resources
        fileStream.Flush();
        fileStream.Dispose();

        if (File.Exists(saveFileLocation2))
        {
            // File.Move throws if the destination exists, so the old save is removed first.
            File.Delete(saveFileLocation2);
        }
        File.Move(saveFileLocation, saveFileLocation2);
    }

    public static bool HasKey(string key)
    {
        return saveData.ContainsKey(key);
    }
        
    public static void DeleteKey(string key)
    {
        if (HasKey(key))
        {
            saveData.Remove(key);
        }
    }
    
    public static void SetString(string key, string value)
    {
        // save the data
        if (HasKey(key))
        {
            saveData[key] = value;
        }
        else
        {
            saveData.Add(key, value);
        }
    }
    
    public static string GetString(string key)
    {
        // load data, else default to specified value
        if (!HasKey(key)) 
        {
            return string.Empty;
        }
        return saveData.GetString(key);
    }
    
    public static void SetFloat(string key, float value)
    {
        // save the data
        var floatValue = value.ToString("#.0000", CultureInfo.InvariantCulture);
        if (HasKey(key))
            saveData[key] = new JSONValue(floatValue);
        else
            saveData.Add(key, new JSONValue(floatValue));
    }
    
    public static float GetFloat(string key)
    {
        // load data, else default to specified value
        if (!HasKey(key)) 
        {
            return 0;
        }
        else if (saveData.GetString(key) != null)
        {
            return float.Parse(saveData.GetString(key), CultureInfo.InvariantCulture);
        }
        else
        {
            return (float)saveData.GetNumber(key);
        }
    }
    
    public static void SetInt(string key, int value) {
        // save the data
        if (HasKey(key))
        {
            saveData[key] = new JSONValue(value);
        }
        else
        {
            saveData.Add(key, new JSONValue(value));
        }
    }
    
    public static int GetInt(string key) {
        // load data, else default to specified value
        if (!HasKey(key)) {
            return 0;
        }
        // Fractional numbers are truncated toward zero by the cast.
        return (int)saveData.GetNumber(key);
    }

    public virtual void Main () {}
}
