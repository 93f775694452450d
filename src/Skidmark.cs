/*
 * Builds a fading trail mesh behind the object. While emit is on, LateUpdate records a section
 * each time the object has moved more than minDist, newest first, and drops sections older than
 * duration from the tail. The mesh is rebuilt every frame, so the trail keeps fading after emit
 * turns off.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
public class Skidmark : MonoBehaviour {
	public bool emit = false;
	public float width = 0.2f;
	public float duration = 2;

	public float minDist = 0.5f;
	public Color startColor = Color.white;
	public Color endColor = Color.white;

	private class Section {
		public Vector3 point;
		public Vector3 upDir;
		public float time;
	}

	List<Section> sections = new List<Section>();

	void LateUpdate () {
		if (!emit && sections.Count == 0)
			return;

		Vector3 pos = transform.position;
		float time = Time.time;
		
		while (sections.Count > 0 && time > sections[sections.Count-1].time + duration)
			sections.RemoveAt (sections.Count-1);
		if (emit)
		{
			// Squared lengths avoid a square root; with no sections, the first one is always
			// added.
			if (sections.Count == 0 || (sections[0].point - pos).sqrMagnitude > minDist*minDist) {
				Section section = new Section();
				section.point = pos;
				section.upDir = transform.forward;
				section.time = time;
				sections.Insert (0, section);
			}
		}

		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear ();
		
		if (sections.Count < 2)
			return;

        Vector3[] vertices = new Vector3[sections.Count * 2];
		Color[] colors = new Color[sections.Count*2];
		Vector2[] uv = new Vector2[sections.Count*2];
		
		Section lastSection = sections[0];
		
		Matrix4x4 localSpace = transform.worldToLocalMatrix;
		for (int i=0;i<sections.Count;i++) {
			lastSection = sections[i];
			float fade = 0;
			
			// The newest section stays at fade 0, and older ones fade by age: a section 1 second
			// old with duration 2 gets 0.5, tinted halfway to endColor.
			if (i != 0)
				fade = Mathf.Clamp01((Time.time - lastSection.time) / duration);
			
			
			Vector3 upDir = lastSection.upDir;
			
			
			// Points are stored in world space and converted to local space because the mesh is
			// drawn relative to this transform.
			vertices[i*2+0] = localSpace.MultiplyPoint (lastSection.point);
			vertices[i*2+1] = localSpace.MultiplyPoint (lastSection.point + upDir*width);
			
			uv[i*2+0] = new Vector2(fade, 0);
			uv[i*2+1] = new Vector2(fade, 1);
			
			Color c = Color.Lerp (startColor, endColor, fade);
			colors[i*2+0] = c;
			colors[i*2+1] = c;
		}

        // Each pair of neighbouring sections forms a quad of two triangles, so 3 sections give 2
        // quads and 12 indices.
        int[] triangles = new int[(sections.Count - 1) * 2 * 3];
        for (int i = 0; i < triangles.Length / 6; i++)
        {
            triangles[i * 6] = i * 2;
            triangles[i * 6 + 1] = i * 2 + 1;
            triangles[i * 6 + 2] = i * 2 + 2;

            triangles[i * 6 + 3] = i * 2 + 2;
            triangles[i * 6 + 4] = i * 2 + 1;
            triangles[i * 6 + 5] = i * 2 + 3;
        }

        Debug.Log("MeshCount :" + mesh.vertices.Length + "  "+ vertices.Length);

        mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;
		
	
	}
}
