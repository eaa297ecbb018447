// Stand-in for the GameSparks client's request and response classes (GameSparks.Api.Requests, GameSparks.Api.Responses).
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Api.Requests
{
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest")
        {
            request.AddString("deviceId", SystemInfo.deviceUniqueIdentifier);
        }

        public DeviceAuthenticationRequest SetDisplayName(string displayName)
        {
            request.AddString("displayName", displayName);
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new AuthenticationResponse(response);
        }
    }

    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest() : base("LeaderboardDataRequest") { }

        public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode)
        {
            request.AddString("leaderboardShortCode", shortCode);
            return this;
        }

        public LeaderboardDataRequest SetEntryCount(long entryCount)
        {
            request.AddNumber("entryCount", entryCount);
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new LeaderboardDataResponse(response);
        }
    }

    public class AroundMeLeaderboardRequest : GSTypedRequest<AroundMeLeaderboardRequest, AroundMeLeaderboardResponse>
    {
        public AroundMeLeaderboardRequest() : base("AroundMeLeaderboardRequest") { }

        public AroundMeLeaderboardRequest SetLeaderboardShortCode(string shortCode)
        {
            request.AddString("leaderboardShortCode", shortCode);
            return this;
        }

        public AroundMeLeaderboardRequest SetEntryCount(long entryCount)
        {
            request.AddNumber("entryCount", entryCount);
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new AroundMeLeaderboardResponse(response);
        }
    }
}

namespace GameSparks.Api.Responses
{
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data) { }

        /// <summary>
        /// The GameSparks SDK's AuthenticationResponse also gives AuthToken, DisplayName and
        /// NewPlayer; this stub gives only UserId.
        /// </summary>
        public string UserId { get { return response.GetString("userId"); } }
    }

    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data) { }
    }

    public class LogChallengeEventResponse : GSTypedResponse
    {
        public LogChallengeEventResponse(GSData data) : base(data) { }
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        /// <summary>
        /// The SDK's LeaderboardDataResponse also exposes its rows as Data, along with
        /// LeaderboardShortCode; this stub has neither.
        /// </summary>
        public LeaderboardDataResponse(GSData data) : base(data) { }

        // One row of a board; the typed entries of each board read their fields from it.
        public class _LeaderboardData : GSTypedResponse
        {
            public _LeaderboardData(GSData data) : base(data) { }
        }
    }

    public class AroundMeLeaderboardResponse : GSTypedResponse
    {
        public AroundMeLeaderboardResponse(GSData data) : base(data) { }
    }
}
