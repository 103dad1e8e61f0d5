// Stand-in for Vectrosity: a line drawn through a list of 3D points.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	/// <summary>
	/// Draws nothing; holds the points and settings set. Its drawTransform is a GameObject of the
	/// line's name, removed by Destroy.
	/// </summary>
	public class VectorLine
	{
		public List<Vector3> points3 { get; }

		public Transform drawTransform { get; }

		public Texture texture { get; set; }

		public Material material { get; set; }

		public Color color { get; set; }

		public float textureScale { get; set; }

		public int drawStart { get; set; }

		public int drawEnd { get; set; }

		public int layer { get; set; }

		public bool active { get; set; } = true;

		public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType, Joins joins)
		{
			points3 = points;
			this.texture = texture;
			drawTransform = new GameObject(name).transform;
		}

		public static void SetCamera3D(Camera camera)
		{
		}

		public static void Destroy(ref VectorLine line)
		{
			if (line != null)
			{
				Object.Destroy(line.drawTransform.gameObject);
				line = null;
			}
		}

		public void SetColor(Color color)
		{
			this.color = color;
		}

		public void AddNormals()
		{
		}

		public void Draw3D()
		{
		}

		public void Draw3DAuto()
		{
		}
	}
}
