/*
 * Keeps one instance, and only in Steam builds. It reports achievements by name to Steam when
 * connected, and to the Kongregate page in demo builds running there.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class SteamAPIControl : MonoBehaviour
{
    [NonSerialized]
    public static SteamAPIControl instance;

    public virtual void Awake()
    {
        // The first copy becomes the instance only when steamVersion is set; otherwise it destroys
        // itself and instance stays null.
        if (instance == null)
        {
            if (AlphaVersionControl.steamVersion)
            {
                instance = this;
            }
            else
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }
        else
        {
            if (instance != this)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }
    }

    public static void UnlockAchievement(string name)
    {
        if (AlphaVersionControl.steamVersion)
        {
            if (!RuntimeServices.EqualityOperator(Steamworks.SteamInterface, null))
            {
                Debug.Log(RuntimeServices.op_Addition("Sending Steam achievement: ", name));
                Steamworks.SteamInterface.Stats.SetAchievement(name);
                Steamworks.SteamInterface.Stats.StoreStats();
            }
            else
            {
                Debug.Log("Not connected to Steam:  Ignoring achievement");
            }
        }

        // This check is independent of the Steam branch, so a build flagged both ways reports to
        // both services; Kongregate receives the name with a value of 1.
        if (AlphaVersionControl.demoVersion && KongAPIControl.isKongregate)
        {
            Debug.Log(RuntimeServices.op_Addition("Sending Kong achievement: ", name));
            Application.ExternalCall("kongregate.stats.submit", new object[] { name, 1 });
        }
    }

    public virtual void Main()
    {
    }
}
