/*
 * Two plain value types with public fields and no behaviour; CubeData is marked serializable so
 * Unity can store it, while Rotation is not.
 */
using Assets.CubeRube.Model;
using UnityEngine;

namespace Assets.CubeRube.Core
{
	[System.Serializable]
	public struct CubeData
	{
		public GameObject CubeObject;
		public Transform CubeTransform;
		public int MfIndex;
		public Vector3 StartPosition;
		public Int3 ArrayIndex;
	}

	public struct Rotation
	{
		public Int3 From;
		public Int3 To;
		public float Pos;
		public Vector3 RPoint;
		public Vector3 Axis;
		public float Angle;
		public bool IsNulled;
	}
}
