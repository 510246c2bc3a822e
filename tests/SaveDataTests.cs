/*
 * Writes an int, a float, a string and a key that is then deleted through JSONPlayerPrefs,
 * overwrites the int and saves. It then drops the data held in memory and loads again, and checks
 * that the last write wins, the deleted key reads as absent and 0, and the float written under a
 * comma-decimal culture reads back the same.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class SaveDataTests : Harness
{
    [Fact]
    public void SavedValuesComeBackAfterAFreshLoad()
    {
        new GameObject("save").AddComponent<JSONPlayerPrefs>();
        JSONPlayerPrefs.SetInt("xp", 1250);
        CultureInfo machine = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // written where the decimal mark is a comma, read where it is a point
        JSONPlayerPrefs.SetFloat("volume", 0.75f);
        CultureInfo.CurrentCulture = machine;
        JSONPlayerPrefs.SetString("Last Prefix", "Prefix A");
        JSONPlayerPrefs.SetInt("gone", 3);
        JSONPlayerPrefs.DeleteKey("gone");
        JSONPlayerPrefs.SetInt("xp", 1300);
        JSONPlayerPrefs.Save();

        // Clearing saveData first means the asserts below read what Load brings back from the
        // saved file, not the values still held from the writes above.
        JSONPlayerPrefs.saveData = null;
        JSONPlayerPrefs.Load();

        Assert.Equal(1300, JSONPlayerPrefs.GetInt("xp"));
        Assert.Equal(0.75f, JSONPlayerPrefs.GetFloat("volume"));
        Assert.Equal("Prefix A", JSONPlayerPrefs.GetString("Last Prefix"));
        Assert.False(JSONPlayerPrefs.HasKey("gone"));
        Assert.Equal(0, JSONPlayerPrefs.GetInt("gone"));
    }
}
