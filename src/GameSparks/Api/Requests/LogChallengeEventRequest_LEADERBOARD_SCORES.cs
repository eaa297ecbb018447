/*
 * Builds a "LogChallengeEventRequest" with its event key fixed to LEADERBOARD_SCORES. A caller
 * sets a challenge instance id and the event attributes through chained setters, each adding one
 * field to the inherited request data. The reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_LEADERBOARD_SCORES : GSTypedRequest<LogChallengeEventRequest_LEADERBOARD_SCORES, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LEADERBOARD_SCORES() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_SCORES");
		}
			
		public LogChallengeEventRequest_LEADERBOARD_SCORES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// SCORE is this event's own metric. The MOVES and TIMES variants send their metric first
		/// and SCORE as an extra attribute.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_SCORES Set_SCORE( long value )
		{
			request.AddNumber("SCORE", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_SCORES Set_NAME( string value )
		{
			request.AddString("NAME", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_SCORES Set_LEVEL( long value )
		{
			request.AddNumber("LEVEL", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_SCORES Set_ICONID( long value )
		{
			request.AddNumber("ICONID", value);
			return this;
		}
			
		/// <summary>
		/// Shares LogChallengeEventResponse with the other challenge-event requests in this
		/// document.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse (response);
		}
	}
}
