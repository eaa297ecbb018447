/*
 * Gives typed read access to one LEADERBOARD_MOVES leaderboard entry. The constructor hands the
 * GSData to the _LeaderboardData base, and each property reads one key from the inherited response
 * data. Those keys are the ones the LEADERBOARD_MOVES event requests send.
 */
namespace GameSparks.Api.Responses
{
    using GameSparks.Core;
    using GameSparks.Api.Requests;
    using GameSparks.Api.Responses;


    public class _LeaderboardEntry_LEADERBOARD_MOVES : LeaderboardDataResponse._LeaderboardData
    {
        public _LeaderboardEntry_LEADERBOARD_MOVES(GSData data) : base(data)
        {
        }

        /// <summary>
        /// Typed long?, so callers must handle a null value; the other numeric properties are typed
        /// the same way.
        /// </summary>
        public long? MOVES
        {
            get { return response.GetNumber("MOVES"); }
        }

        public long? LEVEL
        {
            get { return response.GetNumber("LEVEL"); }
        }

        /// <summary>
        /// The only string attribute, read with GetString rather than GetNumber.
        /// </summary>
        public string NAME
        {
            get { return response.GetString("NAME"); }
        }

        public long? ICONID
        {
            get { return response.GetNumber("ICONID"); }
        }

        public long? SCORE
        {
            get { return response.GetNumber("SCORE"); }
        }
    }
}
