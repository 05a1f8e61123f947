/*
 * Builds a GameSparks LogChallengeEventRequest that carries an event key, an optional challenge
 * instance id, and GOLD and CASH numbers, and wraps the reply in a LogChallengeEventResponse. Each
 * setter returns the same instance, so calls can be chained.
 */
using GameSparks.Api.Responses;
using GameSparks.Core;

public class ChallengeEventRequest : GSTypedRequest<ChallengeEventRequest, LogChallengeEventResponse>
{
    public ChallengeEventRequest() : base("LogChallengeEventRequest")
    {
        // Every instance starts with this key. The setters only add more fields to the same
        // request data.
        request.AddString("eventKey", "LOAD_PLAYER");
    }

    protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
    {
        return new LogChallengeEventResponse((GSData)response);
    }

    public ChallengeEventRequest SetChallengeInstanceId(string challengeInstanceId)
    {
        request.AddString("challengeInstanceId", challengeInstanceId);
        return this;
    }

    public ChallengeEventRequest SetGold(long gold)
    {
        request.AddNumber("GOLD", gold);
        return this;
    }

    public ChallengeEventRequest SetCash(long cash)
    {
        request.AddNumber("CASH", cash);
        return this;
    }

}
