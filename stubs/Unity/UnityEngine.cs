// Stand-in for the Unity engine's UnityEngine namespace: the host engine is not on this
// machine. The library names the namespace and uses none of its members.
namespace UnityEngine
{
}
