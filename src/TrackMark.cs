/*
 * Places a marker's x between -10 and 10 in proportion to its subtitle's sample position within
 * the clip of SubtitleUtility.myScript, so halfway gives x 0.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class TrackMark
{
    public Subtitle subtitle;
    public Transform transform;

    public virtual void ApplyPosition()
    {
        float position = default(float);
        position = subtitle.position * 1f / SubtitleUtility.myScript.audioSource.clip.samples;
        float x = Mathf.Lerp(-10, 10, position);
        Vector3 newPosition = transform.position;
        newPosition.x = x;
        transform.position = newPosition;
    }
}
