/*
 * Builds a GameSparks LogEventRequest with a fixed event key. SetPayload adds one string attribute
 * and returns the request for chaining, and replies are wrapped as LogEventResponse.
 */
using GameSparks.Api.Responses;
using GameSparks.Core;


public class ShortCodeLogEventRequest : GSTypedRequest<ShortCodeLogEventRequest,LogEventResponse>
{
	public ShortCodeLogEventRequest() : base("LogEventRequest")
	{
		request.AddString( "eventKey", "shortcode2" );
	}
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
    
	public ShortCodeLogEventRequest SetPayload( string payload )
	{
		request.AddString( "ii3", payload );
		return this;
	}
}
