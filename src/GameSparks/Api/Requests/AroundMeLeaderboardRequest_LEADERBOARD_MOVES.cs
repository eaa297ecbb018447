/*
 * Builds an "AroundMeLeaderboardRequest" for the LEADERBOARD_MOVES leaderboard through a fluent
 * interface. The constructor fixes the request type and the leaderboard short code. Each setter
 * then writes one named field into the inherited request data and returns the same instance, so
 * calls can be chained. BuildResponse wraps the raw reply as
 * AroundMeLeaderboardResponse_LEADERBOARD_MOVES.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using System.Collections.Generic;

	public class AroundMeLeaderboardRequest_LEADERBOARD_MOVES : GSTypedRequest<AroundMeLeaderboardRequest_LEADERBOARD_MOVES, AroundMeLeaderboardResponse_LEADERBOARD_MOVES>
	{
		public AroundMeLeaderboardRequest_LEADERBOARD_MOVES() : base("AroundMeLeaderboardRequest")
		{
			// The short code is written before any setter can run, so every instance targets this
			// leaderboard, and no setter writes this key.
			request.AddString("leaderboardShortCode", "LEADERBOARD_MOVES");
		}
		
		/// <summary>
		/// Stored as a number under "entryCount". This class adds no field whose setter is never
		/// called.
		/// </summary>
		public AroundMeLeaderboardRequest_LEADERBOARD_MOVES SetEntryCount( long entryCount )
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		public AroundMeLeaderboardRequest_LEADERBOARD_MOVES SetFriendIds( List<string> friendIds )
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		public AroundMeLeaderboardRequest_LEADERBOARD_MOVES SetIncludeFirst( long includeFirst )
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		public AroundMeLeaderboardRequest_LEADERBOARD_MOVES SetIncludeLast( long includeLast )
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		public AroundMeLeaderboardRequest_LEADERBOARD_MOVES SetSocial( bool social )
		{
			request.AddBoolean("social", social);
			return this;
		}

		public AroundMeLeaderboardRequest_LEADERBOARD_MOVES SetTeamIds( List<string> teamIds )
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		public AroundMeLeaderboardRequest_LEADERBOARD_MOVES SetTeamTypes( List<string> teamTypes )
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}

		/// <summary>
		/// The returned type matches the second type argument given to the base class.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new AroundMeLeaderboardResponse_LEADERBOARD_MOVES (response);
		}
	}
}
