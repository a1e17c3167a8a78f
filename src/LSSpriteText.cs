/*
 * Builds a mesh that shows a non-negative integer as a row of quads, one per digit, each textured
 * from a 4 by 4 digit atlas, and puts it on this object's MeshFilter, adding one if there is none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LSSpriteText : MonoBehaviour
{
	public float size;

	public LSSpriteText()
	{

	}

	public void initText(int i)
	{
		List<int> digit = new List<int>();
		// Takes off the lowest digit on each pass, so 307 gives 7, 0, 3 and the reverse puts them
		// in reading order. Zero gives no digits, which is why a single 0 is added.
		for( ; i != 0; i /= 10)
		{
			digit.Add(i % 10);
		}
		if (digit.Count == 0)
			digit.Add (0);
		digit.Reverse();

		List<Vector2> uv = new List<Vector2>();

		List<Vector3> vert= new List<Vector3>();
		List<int> t = new List<int>();
		// Each quad is size wide, but x advances by only 80% of size, so neighbouring digits
		// overlap. For size 10 the step is 2 and each digit starts 8 units after the last.
		float step = 20 * size / 100;

		float sizex = size;
		float sizey = size;
    	float stepx = size - step;
		float stepy = size;
		float x = - digit.Count * sizex / 2;
		int index = 0;

		foreach(int number in digit)
		{
			// Cells are read left to right, from the top row. Digit 6 is in column 6 % 4 = 2, so u
			// is 0.5. It is in row 6 / 4 = 1, so the top v is 0.75 and the cell spans v 0.5 to
			// 0.75.
			float next = (number % 4) * (1.0f/4.0f);
			float next2 = 1 - (number / 4) * (1.0f/ 4.0f);

			uv.Add(new Vector2(next, next2 - (1.0f/4.0f)));
			uv.Add(new Vector2(next + (1.0f/4.0f), next2 - (1.0f/4.0f)));
			uv.Add(new Vector2(next + (1.0f/4.0f), next2));
			uv.Add(new Vector2(next, next2));


			vert.Add(new Vector3(x, 0));
			vert.Add(new Vector3(x + sizex, 0));
			vert.Add(new Vector3(x + sizex, stepy));
			vert.Add(new Vector3(x, stepy));
			// Two triangles per quad, (3,1,0) and (3,2,1), built from the four vertices just
			// added.
			t.Add(index + 3);
			t.Add(index + 1);
			t.Add(index);
			t.Add(index + 3);
			t.Add(index + 2);
			t.Add(index + 1);
			index += 4;
			x += stepx;
		}
		MeshFilter meshF = GetComponent<MeshFilter>();
		if (meshF == null)
		{
			meshF = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));	
		}
		Mesh m = new Mesh();
		m.SetVertices(vert);
		m.uv = uv.ToArray();
		m.triangles = t.ToArray();
		meshF.mesh = m;
	}
}
