/*
 * Builds a plain "LogEventRequest" with its event key fixed to LEADERBOARD_SCORES. Chained setters
 * add SCORE, NAME, LEVEL and ICONID to the inherited request data, and the reply is wrapped as a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_LEADERBOARD_SCORES : GSTypedRequest<LogEventRequest_LEADERBOARD_SCORES, LogEventResponse>
	{
		public LogEventRequest_LEADERBOARD_SCORES() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_SCORES");
		}
		
		/// <summary>
		/// SCORE is this event's own metric, so there is no separate metric setter as in the MOVES
		/// and TIMES variants.
		/// </summary>
		public LogEventRequest_LEADERBOARD_SCORES Set_SCORE( long value )
		{
			request.AddNumber("SCORE", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_SCORES Set_NAME( string value )
		{
			request.AddString("NAME", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_SCORES Set_LEVEL( long value )
		{
			request.AddNumber("LEVEL", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_SCORES Set_ICONID( long value )
		{
			request.AddNumber("ICONID", value);
			return this;
		}
			
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse (response);
		}
	}
}
