/*
 * Bends a tube mesh so that each of its segments follows a point in myPoints. Awake keeps a copy
 * of the rest-pose vertices. Each LateUpdate computes an offset and a direction for every point
 * and then rebuilds all vertices from the rest copy. Because of this, deformations do not build up
 * from frame to frame. The code treats one local unit as 100 world units and swaps axes between
 * world y/z and local z/y.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class VacuumControl : MonoBehaviour
{
	public int numberOfSegments;

	public Vector3[] myPoints;

	public float segmentLength;

	public MeshFilter meshFilter;

	private Vector3[] startingVerts;

	public VacuumControl()
	{
	}

	public virtual void Awake()
	{
		int i = default(int);
		// Awake replaces myPoints with an array of zero vectors of length numberOfSegments. This
		// class never writes its entries, so the bend follows whatever positions it is given.
		myPoints = new Vector3[numberOfSegments];
		Vector3[] vertices = meshFilter.mesh.vertices;
		startingVerts = new Vector3[Extensions.get_length(vertices)];
		i = 0;
		for (; i < Extensions.get_length(vertices); i++)
		{
			startingVerts[i] = vertices[i];
		}
	}

	public virtual int GetVertexSegment(int i)
	{
		// A vertex belongs to the segment floor(z / segmentLength), capped at the last segment.
		// For example, a segment length of 0.5 and z = 1.2 give segment 2.
		return (int)Mathf.Min(Mathf.Floor(startingVerts[i].z / segmentLength), (float)(numberOfSegments - 1));
	}

	public virtual Vector3 GetSegmentPosition(int i)
	{
		// This is the world rest position of segment i, stacked straight up from the object and
		// scaled by 100.
		return transform.position + (new Vector3(0f, (float)i * segmentLength, 0f) * 100f);
	}

	public virtual Vector3 GetLocalSegmentPosition(int i)
	{
		return new Vector3(0f, 0f, (float)i * segmentLength);
	}

	public virtual void LateUpdate()
	{
		// The -90° x rotation maps local z to world up, so a local point (x, y, z) is at world (x,
		// z, -y). This is why the conversions below use (x, -z, y).
		transform.eulerAngles = new Vector3(-90f, 0f, 0f);
		int i = default(int);
		int segment = default(int);
		Vector3[] vertices = meshFilter.mesh.vertices;
		Vector3 vertexOffset = default(Vector3);
		Vector3[] segmentOffsets = new Vector3[numberOfSegments];
		Quaternion[] segmentRotations = new Quaternion[numberOfSegments];
		Vector3 up = default(Vector3);
		Vector3 pointOffset = default(Vector3);
		Quaternion rotation = default(Quaternion);
		i = 0;
		for (; i < Extensions.get_length(myPoints); i++)
		{
			// Direction along the tube: straight up at the first point, a backward difference at
			// the last point, and a central difference between them.
			if (i == 0)
			{
				up = Vector3.up;
			}
			else if (i == Extensions.get_length(myPoints) - 1)
			{
				up = (myPoints[i] - myPoints[i - 1]).normalized;
			}
			else
			{
				up = (myPoints[i + 1] - myPoints[i - 1]).normalized;
			}
			rotation = Quaternion.FromToRotation(Vector3.forward, new Vector3(up.x, -up.z, up.y));
			// If a point sits at its rest position and the tube points straight up, both the
			// offset and the rotation are identity. The vertices then return exactly to their rest
			// pose.
			pointOffset = (myPoints[i] - GetSegmentPosition(i)) / 100f;
			segmentOffsets[i] = new Vector3(pointOffset.x, -pointOffset.z, pointOffset.y);
			segmentRotations[i] = rotation;
		}
		i = 0;
		for (; i < Extensions.get_length(vertices); i++)
		{
			segment = GetVertexSegment(i);
			vertexOffset = startingVerts[i] - GetLocalSegmentPosition(segment);
			// Each vertex is rotated about its segment's rest origin and then moved by that
			// segment's offset.
			vertices[i] = GetLocalSegmentPosition(segment) + segmentOffsets[segment] + Matrix4x4.TRS(Vector3.zero, segmentRotations[segment], Vector3.one).MultiplyPoint3x4(vertexOffset);
		}
		meshFilter.mesh.vertices = vertices;
		// The bounds are recalculated so that culling follows the bent shape.
		meshFilter.mesh.RecalculateBounds();
	}

	public virtual void Main()
	{
	}
}
