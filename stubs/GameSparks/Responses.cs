// Stand-in for GameSparks' response classes: readers over the answer data.
using GameSparks.Core;
using N = System.Text.Json.Nodes;

namespace GameSparks.Api.Responses
{
	public class LogEventResponse : GSTypedResponse
	{
		public LogEventResponse(GSData data) : base(data)
		{
		}
	}

	public class LogChallengeEventResponse : GSTypedResponse
	{
		public LogChallengeEventResponse(GSData data) : base(data)
		{
		}
	}

	public class AuthenticationResponse : GSTypedResponse
	{
		public AuthenticationResponse(GSData data) : base(data)
		{
		}

		public string DisplayName => response.Get("displayName");
	}

	public class RegistrationResponse : GSTypedResponse
	{
		public RegistrationResponse(GSData data) : base(data)
		{
		}
	}

	public class GetDownloadableResponse : GSTypedResponse
	{
		public GetDownloadableResponse(GSData data) : base(data)
		{
		}

		public string Url => response.Get("url");

		public long? Size => response.Node["size"] is N.JsonValue v ? v.GetValue<long>() : (long?)null;
	}

	public class BuyVirtualGoodResponse : GSTypedResponse
	{
		public BuyVirtualGoodResponse(GSData data) : base(data)
		{
		}
	}

	public class ConsumeVirtualGoodResponse : GSTypedResponse
	{
		public ConsumeVirtualGoodResponse(GSData data) : base(data)
		{
		}
	}
}
