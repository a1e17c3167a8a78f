/*
 * Mutable argument object holding a GameObject, an optional Mesh and a Cancel flag; each
 * constructor fills only the fields it takes, leaving the rest null or false.
 */
using UnityEngine;

namespace Battlehub.Integration
{
    public class IntegrationArgs
    {
        public GameObject GameObject;
        public Mesh Mesh;
        public bool Cancel;

        public IntegrationArgs()
        {

        }

        public IntegrationArgs(GameObject gameObject)
        {
            GameObject = gameObject;
        }
        public IntegrationArgs(GameObject gameObject, Mesh mesh)
        {
            GameObject = gameObject;
            Mesh = mesh;
        }
    }
}
