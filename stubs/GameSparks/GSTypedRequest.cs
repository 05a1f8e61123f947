// Stand-in for GameSparks' GSTypedRequest and GSTypedResponse: request data sent to the in-process server, answer data read back.
using System;

namespace GameSparks.Core
{
	public abstract class GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
	{
		protected GSRequestData request = new GSRequestData();

		protected GSTypedRequest(string requestType)
		{
			request.AddString("@class", "." + requestType);
		}

		protected abstract GSTypedResponse BuildResponse(GSObject response);

		public void Send(Action<TResponse> callback)
		{
			// The answer is fetched before Send returns; GameSparks itself sends the request over
			// the network and answers later.
			GSObject answer = GSServer.Answer(request);
			GS.Post(() => callback?.Invoke((TResponse)BuildResponse(answer)));
		}
	}

	public class GSTypedResponse
	{
		protected readonly GSData response;

		public GSTypedResponse(GSData data)
		{
			response = data;
		}

		public bool HasErrors => Errors != null;

		public GSData Errors => response.GetGSData("error");

		public GSData ScriptData => response.GetGSData("scriptData");

		public string JSONString => response.JSON;
	}
}
