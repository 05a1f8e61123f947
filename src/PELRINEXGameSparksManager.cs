/*
 * Persistent singleton wrapping GameSparks' static GS state. It reports availability,
 * authentication and the user id, resets the session on logout, and adds a DefaultPlatform
 * component on demand.
 */
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using PELRINEX.Libs;
using GameSparks.Platforms;

public class PELRINEXGameSparksManager : PELRINEXMonoSingleton<PELRINEXGameSparksManager>
{
    public PlatformBase platformBase { get; private set; }

    public void EnsurePlatform()
    {
        if (platformBase == null)
        {
            // Added only when none is held; later calls reuse the stored component.
            platformBase = gameObject.AddComponent<DefaultPlatform>();
        }
    }

    public void Logout()
    {
        GS.Reset();
    }

    public bool IsAvailable()
    {
        return GS.Available;
    }

    public bool IsAuthenticated()
    {
        return GS.Authenticated;
    }

    public string GetUserId()
    {
        return GS.GSPlatform.UserId;
    }
}
