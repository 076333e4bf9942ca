// Stand-in for the Unity engine: only its namespace, which the wraps import and use nothing from.
namespace UnityEngine { }
