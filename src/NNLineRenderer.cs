/*
 * Draws colored lines between pairs of transforms every frame with immediate-mode GL after its
 * camera renders, so it must sit on a camera object; lines are added with addLine and the newest
 * is dropped with popLast.
 */
using UnityEngine;

public class NNLineRenderer : MonoBehaviour
{
	private static Material lineMaterial;
	public Transform[] lineStarts;
	public Transform[] lineEnds;
	public Color[] colors;
	public int totalConnections;
	
	private float kOffset = 0.01f;
	
	public int lineThickness = 2;

	private void Start()
	{
		// Capacity is fixed at 1000 lines and allocated in Start, so addLine must run after Start
		// and the count must stay below 1000.
		lineStarts = new Transform[1000];
		lineEnds = new Transform[1000];
		colors = new Color[1000];
	}

	public void addLine(Transform start, Transform end, Color color)
	{
		lineStarts[totalConnections] = start;
		lineEnds[totalConnections] = end;
		colors[totalConnections] = color;
		
		totalConnections++;
	}
	
	public void popLast()
	{
		// Only the count shrinks: the old entry is no longer drawn, and the next addLine
		// overwrites it.
		if(totalConnections > 0)
		totalConnections--;
	}

	static void CreateLineMaterial()
	{
		if(!lineMaterial)
		{
			// Built once and shared by all instances: alpha blending, no depth write or culling,
			// and colors taken from GL.Color.
			lineMaterial = new Material( "Shader \"Lines/Colored Blended\" {" +
			                            "SubShader { Pass { " +
				"    Blend SrcAlpha OneMinusSrcAlpha " +
				"    ZWrite Off Cull Off Fog { Mode Off } " +
				"    BindChannels {" +
				"      Bind \"vertex\", vertex Bind \"color\", color }" +
			                            "} } }" );
			
			lineMaterial.hideFlags = HideFlags.HideAndDontSave;
			lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		}
	}

	// Will be called after all regular rendering is done
	private void OnPostRender()
	{
		CreateLineMaterial();
		lineMaterial.SetPass(0);
		
		GL.Begin(GL.LINES);
		
		for(int i = 0; i < totalConnections; i++)
		{
			GL.Color(colors[i]);
			
			if(lineStarts[i] != null && lineEnds[i] != null)
			{
				// With lineThickness 2, z runs -1, 0, 1, so copies of the segment are shifted by
				// z*0.01 on y and z to thicken the line.
				for (int z = -lineThickness/2; z < lineThickness; z++)
				{
					for (int q = -lineThickness/2; q < lineThickness; q++)
					{
						float offX = i * kOffset;
						float offY = z * kOffset;
						
						GL.Vertex3(lineStarts[i].position.x + offX, lineStarts[i].position.y + offY, lineStarts[i].position.z + offY);
						GL.Vertex3(lineEnds[i].position.x + offX, lineEnds[i].position.y + offY, lineEnds[i].position.z + offY);
					}
				}
			}
		}
		
		GL.End();
	}
}
