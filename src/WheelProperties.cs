using UnityEngine;

// A wheel set: meshes for the front and rear axle and an optional second material.
public class WheelProperties
{
	public Mesh FrontMesh;
	public Mesh RearMesh;
	public Material SecondMaterial;
}
