using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzExploreMj2 : Harness
{
    readonly ITestOutputHelper o;
    public ZzExploreMj2(ITestOutputHelper o) { this.o = o; ControllerControl.doneSetup = false; blindMenuControl.menuState = "main"; }
    void P(KeyCode k) { Engine.SetKey(k, true); Engine.Step(); Engine.SetKey(k, false); Engine.Step(); }
    string Sel() { var b = MenuControllerControl.currentButtons; return b.Count == 0 ? "-" : MenuControllerControl.selectedButton + ":" + b[MenuControllerControl.selectedButton].name + " scan " + cInput.scanning + " arrow " + MenuControllerControl.showArrow; }
    [Fact]
    public void Explore()
    {
        new GameObject("save").AddComponent<JSONPlayerPrefs>();
        JSONPlayerPrefs.SetInt("shownStartupBird", 1); JSONPlayerPrefs.Save();
        Engine.Reset(dataPath); Engine.Start("menu"); Engine.Run(98);
        P(KeyCode.DownArrow); Engine.Run(8); P(KeyCode.DownArrow); Engine.Run(8); o.WriteLine(Sel());
        P(KeyCode.Return); Engine.Run(28); o.WriteLine(Sel());
        P(KeyCode.Return); Engine.Run(18); o.WriteLine(Sel());
        P(KeyCode.Return); Engine.Run(13); o.WriteLine(Sel());
        foreach (var b in MenuControllerControl.currentButtons) o.WriteLine("  " + b.name + " " + b.anchorPointOnScreen() + " off " + b.m_offset + " parent " + b.transform.parent.name);
        P(KeyCode.DownArrow); Engine.Run(13); o.WriteLine(Sel());
        P(KeyCode.Return); Engine.Run(8); o.WriteLine(Sel());
        P(KeyCode.I); Engine.Run(8); o.WriteLine(Sel() + " " + cInput.GetText("MoveUp", 1));
    }
}
