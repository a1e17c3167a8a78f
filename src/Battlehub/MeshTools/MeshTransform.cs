/*
 * Two plain holders: MeshTransform pairs a Mesh with a Matrix4x4, and CombineResult pairs a
 * GameObject with a Mesh; both keep their constructor arguments as public, writable fields.
 */
using UnityEngine;

namespace Battlehub.MeshTools
{
    public class MeshTransform
    {
        public Mesh Mesh;
        public Matrix4x4 Transform;

        public MeshTransform(Mesh mesh, Matrix4x4 transform)
        {
            Mesh = mesh;
            Transform = transform;
        }
    }
	
    public class CombineResult
    {
        public GameObject GameObject;
        public Mesh Mesh;

        public CombineResult(GameObject gameObject, Mesh mesh)
        {
            GameObject = gameObject;
            Mesh = mesh;
        }
    }
}
