// Stand-in of the Unity engine: advances the parts that run in time (audio sources, animations,
// particle systems) at the start of each frame, while they are live: not destroyed, on an active
// object, and enabled where they can be.
using System.Collections.Generic;

namespace UnityEngine
{
	internal interface ITimed
	{
		void Advance();
	}

	internal static class Ticker
	{
		static readonly List<Component> parts = new List<Component>();

		static Ticker()
		{
			Host.FrameStarted += Step;
			Host.WorldReset += parts.Clear;
		}

		internal static void Add(Component part) { parts.Add(part); }

		static void Step()
		{
			foreach (Component c in parts.ToArray())
			{
				if (c.destroyed)
				{
					parts.Remove(c);
					continue;
				}
				Behaviour b = c as Behaviour;
				if (c.gameObject.activeInHierarchy && (b == null || b.enabled)) ((ITimed)c).Advance();
			}
		}
	}
}
