/*
 * Builds a "LeaderboardDataRequest" for the LEADERBOARD_MOVES leaderboard. It works like the
 * around-me request but also accepts a challenge instance id and an offset. The constructor fixes
 * the request type and short code, and each setter adds one field to the inherited request data
 * and returns this for chaining. BuildResponse wraps the reply as
 * LeaderboardDataResponse_LEADERBOARD_MOVES.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using System.Collections.Generic;

	public class LeaderboardDataRequest_LEADERBOARD_MOVES : GSTypedRequest<LeaderboardDataRequest_LEADERBOARD_MOVES, LeaderboardDataResponse_LEADERBOARD_MOVES>
	{
		public LeaderboardDataRequest_LEADERBOARD_MOVES() : base("LeaderboardDataRequest")
		{
			// Set in the constructor, so the short code is present whichever setters are called
			// and in whatever order.
			request.AddString("leaderboardShortCode", "LEADERBOARD_MOVES");
		}
		
		public LeaderboardDataRequest_LEADERBOARD_MOVES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LeaderboardDataRequest_LEADERBOARD_MOVES SetEntryCount( long entryCount )
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		public LeaderboardDataRequest_LEADERBOARD_MOVES SetFriendIds( List<string> friendIds )
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		public LeaderboardDataRequest_LEADERBOARD_MOVES SetIncludeFirst( long includeFirst )
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		public LeaderboardDataRequest_LEADERBOARD_MOVES SetIncludeLast( long includeLast )
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		/// <summary>
		/// "offset" is one of the two fields this request has that
		/// AroundMeLeaderboardRequest_LEADERBOARD_MOVES lacks; the other is "challengeInstanceId".
		/// </summary>
		public LeaderboardDataRequest_LEADERBOARD_MOVES SetOffset( long offset )
		{
			request.AddNumber("offset", offset);
			return this;
		}

		public LeaderboardDataRequest_LEADERBOARD_MOVES SetSocial( bool social )
		{
			request.AddBoolean("social", social);
			return this;
		}

		public LeaderboardDataRequest_LEADERBOARD_MOVES SetTeamIds( List<string> teamIds )
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		public LeaderboardDataRequest_LEADERBOARD_MOVES SetTeamTypes( List<string> teamTypes )
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}

		/// <summary>
		/// Must stay in step with the response type named in the class's base type arguments.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LeaderboardDataResponse_LEADERBOARD_MOVES (response);
		}
	}
}
