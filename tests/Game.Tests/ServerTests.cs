using GameSparks.Api.Responses;
using PELRINEX.Libs;
using UnityEngine;
using Xunit;

// The game's GameSparks manager connects, then the project's LOAD_PLAYER request carries its gold and cash to the server.
public class ServerTests
{
	[Fact]
	public void LoadPlayerRequestIsAnsweredOnALaterFrameOnceConnected()
	{
		Engine.Reset();
		PELRINEXGameSparksManager manager = PELRINEXMonoSingleton<PELRINEXGameSparksManager>.Instance;
		manager.EnsurePlatform();
		Assert.False(manager.IsAvailable());
		Engine.Frame();
		Assert.True(manager.IsAvailable());

		LogEventResponse answer = null;
		new LoadPlayerEventRequest().SetGold(120).SetCash(7).Send(response => answer = response);
		Assert.Null(answer);
		Engine.Frame();
		Assert.False(answer.HasErrors);
		Assert.Equal("{\"gold\":120,\"cash\":7}", answer.ScriptData.JSON);
	}
}
