/*
 * Builds a GameSparks LogEventRequest for the LOAD_PLAYER event with optional GOLD and CASH
 * numbers, and wraps the reply in a LogEventResponse. The setters return this so they can be
 * chained.
 */
using GameSparks.Api.Responses;
using GameSparks.Core;

public class LoadPlayerEventRequest : GSTypedRequest<LoadPlayerEventRequest, LogEventResponse>
{
    public LoadPlayerEventRequest() : base("LogEventRequest")
    {
        request.AddString("eventKey", "LOAD_PLAYER");
    }

    protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
    {
        return new LogEventResponse((GSData)response);
    }

    public LoadPlayerEventRequest SetGold(long gold)
    {
        request.AddNumber("GOLD", gold);
        return this;
    }

    public LoadPlayerEventRequest SetCash(long cash)
    {
        request.AddNumber("CASH", cash);
        return this;
    }

}
