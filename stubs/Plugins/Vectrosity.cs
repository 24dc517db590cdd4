// Stand-in for Vectrosity (Starscene's line drawing): lines keep their points; nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }
	public enum Joins { Fill, Weld, None }
	public enum EndCap { Front, Back, Both, Mirror, None }

	public class VectorLine
	{
		public List<Vector3> points3;
		public int drawEnd;
		public bool active = true;
		public Material material;
		public string endCap;
		public int layer;
		public float textureScale;

		public VectorLine(string name, List<Vector3> points, Texture2D texture, float width, LineType lineType, Joins joins)
		{
			points3 = new List<Vector3>(points);
		}

		// The followers keep points3 in step with their own node lists, so its count stays as it is.
		public void Resize(int newCount) { }
		public void Draw3D() { }
		public static void SetCamera3D(Camera camera) { }
		public static void SetEndCap(string name, EndCap capType, params Texture2D[] textures) { }
		public static void RemoveEndCap(string name) { }
		public static void Destroy(ref VectorLine line) { line = null; }
	}
}
