// Stand-in of the Unity engine (UnityEngine.Networking): the namespace is imported (HomeManager.cs) but nothing
// in it is used; one harmless type makes it exist.
namespace UnityEngine.Networking
{
	public enum QosType { Reliable, Unreliable }
}
