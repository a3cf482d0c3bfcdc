// Stand-in for the Unity engine (UnityEngine.Events): plain replacement so the game's scripts run here.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
