/*
 * Asks the hosting web page to initialise the Kongregate API at startup, and when the page calls
 * back, records that the game runs there and stores the user id, name and auth token it sends.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class KongAPIControl : MonoBehaviour
{
    [NonSerialized]
    public static bool isKongregate;
    public int userId;
    public string gameAuthToken = string.Empty;
    [NonSerialized]
    public static string username = "Guest";

    public virtual void OnKongregateAPILoaded(string userInfoString)
    {
        isKongregate = true;
        Debug.Log("ON KONG");
        // Logs the callback string only up to its last '|', leaving the final field out of the
        // log; with no '|' the index is -1, Max turns it into 0 and an empty string is logged.
        Debug.Log(userInfoString.Substring(0, Math.Max(0, userInfoString.LastIndexOf('|'))));
        // Fields are read as id|name|token; a string with fewer than three fields makes the
        // indexing below throw.
        string[] userInfo = userInfoString.Split("|"[0]);
        userId = UnityBuiltins.parseInt(userInfo[0]);
        username = userInfo[1];
        gameAuthToken = userInfo[2];
    }

    public virtual void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(this);
        Debug.Log("Trying to connect to Kongregate API");
        Application.ExternalEval(RuntimeServices.op_Addition(RuntimeServices.op_Addition("if(typeof(kongregateUnitySupport) != 'undefined'){", " kongregateUnitySupport.initAPI('Kongregate API', 'OnKongregateAPILoaded');"), "}"));
    }

    public virtual void Main()
    {
    }

    public KongAPIControl()
    {
        gameAuthToken = string.Empty;
    }
}
