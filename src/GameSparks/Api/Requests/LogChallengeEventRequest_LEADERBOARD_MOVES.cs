/*
 * Builds a "LogChallengeEventRequest" whose event key is fixed to LEADERBOARD_MOVES. It differs
 * from LogEventRequest_LEADERBOARD_MOVES only in its request type, its challengeInstanceId setter
 * and its response type. Each Set_ method writes one event attribute under its upper-case key and
 * returns this for chaining, and the reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_LEADERBOARD_MOVES : GSTypedRequest<LogChallengeEventRequest_LEADERBOARD_MOVES, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LEADERBOARD_MOVES() : base("LogChallengeEventRequest")
		{
			// The fixed key goes under "eventKey", not "leaderboardShortCode" as in the
			// leaderboard requests.
			request.AddString("eventKey", "LEADERBOARD_MOVES");
		}
			
		public LogChallengeEventRequest_LEADERBOARD_MOVES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// MOVES, LEVEL, ICONID and SCORE go as numbers and NAME as a string, the same keys
		/// _LeaderboardEntry_LEADERBOARD_MOVES reads back.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_MOVES Set_MOVES( long value )
		{
			request.AddNumber("MOVES", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_MOVES Set_NAME( string value )
		{
			request.AddString("NAME", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_MOVES Set_LEVEL( long value )
		{
			request.AddNumber("LEVEL", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_MOVES Set_ICONID( long value )
		{
			request.AddNumber("ICONID", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_MOVES Set_SCORE( long value )
		{
			request.AddNumber("SCORE", value);
			return this;
		}
			
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse (response);
		}
	}
}
