// Stand-in for GameSparks' timer and web socket interfaces, and its timer controller under the project's name TimerManager.
using System;
using System.Collections.Generic;

namespace GameSparks
{
	public interface IGameSparksTimer
	{
		void Initialize(int interval, Action callback);

		void Trigger();

		void Stop();
	}

	public interface IGameSparksWebSocket
	{
	}
}

public class TimerManager
{
	readonly List<GameSparks.IGameSparksTimer> timers = new List<GameSparks.IGameSparksTimer>();

	public void Add(GameSparks.IGameSparksTimer timer)
	{
		timers.Add(timer);
	}

	public void Remove(GameSparks.IGameSparksTimer timer)
	{
		timers.Remove(timer);
	}
}
