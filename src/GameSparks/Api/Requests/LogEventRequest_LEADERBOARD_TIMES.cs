/*
 * Builds a plain "LogEventRequest" with its event key fixed to LEADERBOARD_TIMES. Chained Set_
 * methods add TIME, NAME, LEVEL, ICONID and SCORE to the inherited request data, and the reply is
 * wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_LEADERBOARD_TIMES : GSTypedRequest<LogEventRequest_LEADERBOARD_TIMES, LogEventResponse>
	{
		public LogEventRequest_LEADERBOARD_TIMES() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_TIMES");
		}
		
		/// <summary>
		/// A whole number is required here, as for every numeric attribute in these requests.
		/// </summary>
		public LogEventRequest_LEADERBOARD_TIMES Set_TIME( long value )
		{
			request.AddNumber("TIME", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_TIMES Set_NAME( string value )
		{
			request.AddString("NAME", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_TIMES Set_LEVEL( long value )
		{
			request.AddNumber("LEVEL", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_TIMES Set_ICONID( long value )
		{
			request.AddNumber("ICONID", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_TIMES Set_SCORE( long value )
		{
			request.AddNumber("SCORE", value);
			return this;
		}
			
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse (response);
		}
	}
}
