/*
 * Plain serializable data: UnlockLevel holds Unlock records plus a hint and unlockList string.
 */
using System;

[Serializable]
public class UnlockLevel
{
    public Unlock[] myUnlocks;
    public string hint;
    public string unlockList;
}

[Serializable]
public class Unlock
{
    public string type;
    public string title;
    public int index;
}
