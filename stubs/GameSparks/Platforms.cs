// Stand-in for GameSparks' platform components: the server is available while a started one lives; each frame it hands out the answers due.
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Platforms
{
	public class PlatformBase : MonoBehaviour
	{
		public string UserId => GS.UserId;

		void Start()
		{
			GS.GSPlatform = this;
		}

		void Update()
		{
			GS.DeliverDue();
		}
	}

	public class DefaultPlatform : PlatformBase
	{
	}
}
