/*
 * Builds a plain "LogEventRequest" with its event key fixed to LEADERBOARD_MOVES and no challenge
 * instance id. Chained Set_ methods add the MOVES, NAME, LEVEL, ICONID and SCORE attributes to the
 * inherited request data. The reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_LEADERBOARD_MOVES : GSTypedRequest<LogEventRequest_LEADERBOARD_MOVES, LogEventResponse>
	{
		public LogEventRequest_LEADERBOARD_MOVES() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_MOVES");
		}
		
		/// <summary>
		/// The attribute keys match those the _LeaderboardEntry_LEADERBOARD_MOVES properties read.
		/// </summary>
		public LogEventRequest_LEADERBOARD_MOVES Set_MOVES( long value )
		{
			request.AddNumber("MOVES", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_MOVES Set_NAME( string value )
		{
			request.AddString("NAME", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_MOVES Set_LEVEL( long value )
		{
			request.AddNumber("LEVEL", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_MOVES Set_ICONID( long value )
		{
			request.AddNumber("ICONID", value);
			return this;
		}
			
		public LogEventRequest_LEADERBOARD_MOVES Set_SCORE( long value )
		{
			request.AddNumber("SCORE", value);
			return this;
		}
			
		/// <summary>
		/// Uses the shared LogEventResponse rather than a leaderboard-specific type.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse (response);
		}
	}
}
