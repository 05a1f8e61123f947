// Stand-in for Unity's EventSystem: present so the namespace exists; no events are routed.
namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }
}
