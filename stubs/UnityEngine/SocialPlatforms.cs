// Engine stand-in (not Unity): UnityEngine.SocialPlatforms. CommonHeader imports the namespace and uses none of
// its members; a namespace only exists for another assembly's using directive if it holds a type, so it holds
// this internal marker and nothing else.
namespace UnityEngine.SocialPlatforms
{
    internal interface INamespaceMarker { }
}
