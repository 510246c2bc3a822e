/*
 * Subtitle text paired with a sample position in an audio clip.
 */
using System;

[Serializable]
public class Subtitle
{
    public int position;
    public string text;
}
