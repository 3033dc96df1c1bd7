/*
 * Builds static meshes, cached across calls, that hold one triangle per cell of a width × height
 * grid. The three vertices of each triangle sit on the same point, the cell's corner mapped to
 * -1..1 at z 1. Only their uv differs, with corners (0,0), (1,0) and (0,1), and uv2 carries the
 * cell's 0..1 coordinate. The grid is split across as many meshes as needed to stay within the
 * triangle limit. `Cleanup` destroys the cache.
 */
using System;
using UnityEngine;

[Serializable]
public class Triangles : MonoBehaviour {

	[NonSerialized]
	public static Mesh[] meshes; 
	[NonSerialized]
	public static int currentTris;
	[NonSerialized]
	public static int currentWidth;
	
	public static bool HasMeshes () {
		// Returns false when there is no array or when any entry is null or destroyed, so a partly
		// destroyed cache is rebuilt.
		if(meshes == null) return false;
		for (int i = 0; i < meshes.Length; i++)
			if(meshes[i] == null) return false;
		return true;
	}
	
	public static void Cleanup () {
		if(meshes != null) 
			for (int i = 0; i < meshes.Length; i++)
				if(meshes[i] != null) 
				{
					// The meshes are `DontSave`, so they must be destroyed explicitly.
					DestroyImmediate(meshes[i]);
					meshes[i] = null;
				}
		meshes = null;
	}
	
	public static Mesh[] GetMeshes(int totalWidth, int totalHeight) 
	{
		// The cache is keyed by the cell count and the width, so 100x50 and 50x100 get their own
		// meshes.
		if(HasMeshes() && currentTris == (totalWidth * totalHeight) && currentWidth == totalWidth)
			return meshes;

		// maximum number of triangles in a mesh is 65000/3 = 21666
		int maxTris = 65000 / 3;
		
		// For example, 200×150 gives 30000 cells, so ceil(30000/21666) = 2 meshes: the first holds
		// 21666 triangles and the second 8334.
		int count = totalWidth* totalHeight;
		currentTris = count;
		currentWidth = totalWidth;
		int meshCount = Mathf.CeilToInt((float)count / (float)maxTris);

		meshes = new Mesh[meshCount];

		for (int i = 0, n = 0; n < count; n += maxTris, i++) {
			int tris = Mathf.FloorToInt(Mathf.Clamp(count-n, 0, maxTris));
			meshes[i] = GetMesh(tris, n, totalWidth, totalHeight);
			
		}
		
		return meshes;
	}

	public static Mesh GetMesh (int triCount, int triOffset, int totalWidth, int totalHeight) {
		Mesh m = new Mesh ();
		m.hideFlags = HideFlags.DontSave;
		Vector3[] vertices = new Vector3[triCount* 3];
		Vector2[] uvs = new Vector2[triCount* 3];
		Vector2[] uv2s = new Vector2[triCount* 3];
		
		int[] triangles = new int[triCount*3];

		for (int i = 0; i< triCount; i++) 
		{
			int i3 = i * 3;
			// `triOffset` continues the cell numbering across meshes, so cell positions don't
			// restart at each mesh.
			int index = triOffset + i;
			
			// The integer `%` and `/` split the index into column and row. With width 200, index
			// 450 is column 50 and row 2, giving x = 0.25 and y = 2/150.
			float x = Mathf.Floor(index % totalWidth) / totalWidth;
			float y = Mathf.Floor(index / totalWidth) / totalHeight;
			Vector3 quadPos = new Vector3(x * 2.0f - 1.0f, y * 2.0f - 1.0f, 1.0f);
			vertices[i3+0] = quadPos;  
			vertices[i3+1] = quadPos;   
			vertices[i3+2] = quadPos;   
			
			uvs[i3+0] = new Vector2(0.0f, 0.0f);
			uvs[i3+1] = new Vector2(1.0f, 0.0f);
			uvs[i3+2] = new Vector2(0.0f, 1.0f);
			uv2s[i3+0] = new Vector2(x, y);
			uv2s[i3+1] = new Vector2(x, y);
			uv2s[i3+2] = new Vector2(x, y);
			
			// No vertices are shared, so the vertex count is 3 × triangles: at most 65000, below
			// the 65535 limit of 16-bit indices.
			triangles[i3+0] = i3+0;
			triangles[i3+1] = i3+1;
			triangles[i3+2] = i3+2;

		}
		
		m.vertices = vertices;
		m.triangles = triangles;
		m.uv = uvs;
		m.uv2 = uv2s;
				
		return m; 
	}
}
