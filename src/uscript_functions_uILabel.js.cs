/*
 * Serializable label record holding placement, rotation, scale, texture, depth and a sequence
 * index.
 */
using System;
using UnityEngine;

[Serializable]
public class UILabel
{
	public Vector3 position = Vector3.zero;
	public float rotation;
	public float scale;
	public Texture texture;
	public float z;
	public int sequenceIndex = -1;
}
