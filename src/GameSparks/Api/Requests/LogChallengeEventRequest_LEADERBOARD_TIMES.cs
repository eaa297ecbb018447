/*
 * Builds a "LogChallengeEventRequest" with its event key fixed to LEADERBOARD_TIMES. A caller
 * chains setters for the challenge instance id and the TIME, NAME, LEVEL, ICONID and SCORE
 * attributes, each writing one field into the inherited request data. The reply is wrapped as a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_LEADERBOARD_TIMES : GSTypedRequest<LogChallengeEventRequest_LEADERBOARD_TIMES, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LEADERBOARD_TIMES() : base("LogChallengeEventRequest")
		{
			// Fixed in the constructor, so the event key cannot be changed through any setter on
			// this class.
			request.AddString("eventKey", "LEADERBOARD_TIMES");
		}
			
		public LogChallengeEventRequest_LEADERBOARD_TIMES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// TIME takes a long like every numeric attribute, so a fractional time has to be turned
		/// into a whole number by the caller first.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_TIMES Set_TIME( long value )
		{
			request.AddNumber("TIME", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_TIMES Set_NAME( string value )
		{
			request.AddString("NAME", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_TIMES Set_LEVEL( long value )
		{
			request.AddNumber("LEVEL", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_TIMES Set_ICONID( long value )
		{
			request.AddNumber("ICONID", value);
			return this;
		}
			
		public LogChallengeEventRequest_LEADERBOARD_TIMES Set_SCORE( long value )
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
