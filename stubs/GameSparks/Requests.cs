// Stand-in for GameSparks' request classes that the game sends.
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;
using N = System.Text.Json.Nodes;

namespace GameSparks.Api.Requests
{
	public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
	{
		public LogEventRequest() : base("LogEventRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response) => new LogEventResponse(response);

		public LogEventRequest SetEventKey(string eventKey)
		{
			request.AddString("eventKey", eventKey);
			return this;
		}

		public LogEventRequest SetEventAttribute(string name, long value)
		{
			request.AddNumber(name, value);
			return this;
		}

		public LogEventRequest SetEventAttribute(string name, string value)
		{
			request.AddString(name, value);
			return this;
		}

		public LogEventRequest SetEventAttribute(string name, List<int> values)
		{
			N.JsonArray array = new N.JsonArray();
			foreach (int v in values)
				array.Add(v);
			request.Node[name] = array;
			return this;
		}
	}

	public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
	{
		public AuthenticationRequest() : base("AuthenticationRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response) => new AuthenticationResponse(response);

		public AuthenticationRequest SetUserName(string userName)
		{
			request.AddString("userName", userName);
			return this;
		}

		public AuthenticationRequest SetPassword(string password)
		{
			request.AddString("password", password);
			return this;
		}
	}

	public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
	{
		public RegistrationRequest() : base("RegistrationRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response) => new RegistrationResponse(response);

		public RegistrationRequest SetDisplayName(string displayName)
		{
			request.AddString("displayName", displayName);
			return this;
		}

		public RegistrationRequest SetUserName(string userName)
		{
			request.AddString("userName", userName);
			return this;
		}

		public RegistrationRequest SetPassword(string password)
		{
			request.AddString("password", password);
			return this;
		}

		public RegistrationRequest SetSegments(GSRequestData segments)
		{
			request.Node["segments"] = segments.Node.DeepClone();
			return this;
		}
	}

	public class GetDownloadableRequest : GSTypedRequest<GetDownloadableRequest, GetDownloadableResponse>
	{
		public GetDownloadableRequest() : base("GetDownloadableRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response) => new GetDownloadableResponse(response);

		public GetDownloadableRequest SetShortCode(string shortCode)
		{
			request.AddString("shortCode", shortCode);
			return this;
		}
	}

	public class GooglePlayBuyGoodsRequest : GSTypedRequest<GooglePlayBuyGoodsRequest, BuyVirtualGoodResponse>
	{
		public GooglePlayBuyGoodsRequest() : base("GooglePlayBuyGoodsRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response) => new BuyVirtualGoodResponse(response);

		public GooglePlayBuyGoodsRequest SetSignature(string signature)
		{
			request.AddString("signature", signature);
			return this;
		}

		public GooglePlayBuyGoodsRequest SetSignedData(string signedData)
		{
			request.AddString("signedData", signedData);
			return this;
		}
	}

	public class ConsumeVirtualGoodRequest : GSTypedRequest<ConsumeVirtualGoodRequest, ConsumeVirtualGoodResponse>
	{
		public ConsumeVirtualGoodRequest() : base("ConsumeVirtualGoodRequest")
		{
		}

		protected override GSTypedResponse BuildResponse(GSObject response) => new ConsumeVirtualGoodResponse(response);

		public ConsumeVirtualGoodRequest SetShortCode(string shortCode)
		{
			request.AddString("shortCode", shortCode);
			return this;
		}

		public ConsumeVirtualGoodRequest SetQuantity(int quantity)
		{
			request.AddNumber("quantity", quantity);
			return this;
		}
	}
}
