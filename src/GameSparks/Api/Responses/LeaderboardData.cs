/*
 * Wraps the generic leaderboard data and around-me requests and responses in classes bound to
 * fixed leaderboard short codes, so callers can build requests and read entries without handling
 * raw keys. Each request class stores its short code under "leaderboardShortCode" in its
 * constructor. Its chainable setters write named fields into the same request object, and it
 * overrides BuildResponse to return the response class of the same board. Each response class
 * exposes the "data", "first" and "last" object lists as sequences of typed entries. Each entry's
 * properties read fields such as NAME and LEVEL by key from the entry's own data.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System.Collections.Generic;

namespace GameSparks.Api.Responses{
	
	/// <summary>
	/// Typed view of a leaderboard data response for the MOVES board; it adds only list accessors
	/// that wrap each element in the MOVES entry type.
	/// </summary>
	public class LeaderboardDataResponse_LEADERBOARD_MOVES : LeaderboardDataResponse{
		
		public LeaderboardDataResponse_LEADERBOARD_MOVES (GSData data): base(data){}
		/// <summary>
		/// Builds a new GSEnumerable on every access, pairing the raw "data" object list with a
		/// lambda that turns each GSData element into an entry, so the entries are made from the
		/// response and not cached by this class.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES> Data_LEADERBOARD_MOVES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES>(response.GetObjectList("data"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_MOVES(data);
				});
			}
		}

		/// <summary>
		/// Same mapping over the "first" list, the counterpart of the includeFirst field a request
		/// can set.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES> First_LEADERBOARD_MOVES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES>(response.GetObjectList("first"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_MOVES(data);
				});
			}
		}

		/// <summary>
		/// Same mapping over the "last" list, the counterpart of includeLast.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES> Last_LEADERBOARD_MOVES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES>(response.GetObjectList("last"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_MOVES(data);
				});
			}
		}
	}

	/// <summary>
	/// Around-me variant for the MOVES board, with the same three accessors built on
	/// AroundMeLeaderboardResponse instead of LeaderboardDataResponse.
	/// </summary>
	public class AroundMeLeaderboardResponse_LEADERBOARD_MOVES : AroundMeLeaderboardResponse{
		
		public AroundMeLeaderboardResponse_LEADERBOARD_MOVES (GSData data): base(data){}
		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES> Data_LEADERBOARD_MOVES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES>(response.GetObjectList("data"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_MOVES(data);
				});
			}
		}

		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES> First_LEADERBOARD_MOVES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES>(response.GetObjectList("first"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_MOVES(data);
				});
			}
		}

		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES> Last_LEADERBOARD_MOVES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_MOVES>(response.GetObjectList("last"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_MOVES(data);
				});
			}
		}
	}
}
namespace GameSparks.Api.Requests{
	
	/// <summary>
	/// The generic arguments pair this request with LeaderboardDataResponse_LEADERBOARD_SCORES, so
	/// typed handling yields the SCORES response and its entry accessors rather than the plain base
	/// response.
	/// </summary>
	public class LeaderboardDataRequest_LEADERBOARD_SCORES : GSTypedRequest<LeaderboardDataRequest_LEADERBOARD_SCORES, LeaderboardDataResponse_LEADERBOARD_SCORES>
	{
		public LeaderboardDataRequest_LEADERBOARD_SCORES() : base("LeaderboardDataRequest"){
			// Fixing the short code here means every instance targets this board; callers have no
			// setter to change it.
			request.AddString("leaderboardShortCode", "LEADERBOARD_SCORES");
		}
		
		/// <summary>
		/// Wraps the raw response object in the SCORES response type, which is what gives access to
		/// the typed Data, First and Last lists.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_LEADERBOARD_SCORES(response);
		}		
		
		
		/// <summary>
		/// Every setter follows one pattern: it writes one key into the request and returns this
		/// for chaining. For example, new
		/// LeaderboardDataRequest_LEADERBOARD_SCORES().SetEntryCount(10).SetOffset(20) leaves the
		/// request holding leaderboardShortCode "LEADERBOARD_SCORES", entryCount 10 and offset 20.
		/// </summary>
		public LeaderboardDataRequest_LEADERBOARD_SCORES SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_SCORES SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		/// <summary>
		/// The list is stored under "friendIds" as a string list; SetTeamIds and SetTeamTypes do
		/// the same for their keys.
		/// </summary>
		public LeaderboardDataRequest_LEADERBOARD_SCORES SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		/// <summary>
		/// Numeric field; the response exposes a matching "first" list through
		/// First_LEADERBOARD_SCORES.
		/// </summary>
		public LeaderboardDataRequest_LEADERBOARD_SCORES SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		/// <summary>
		/// Numeric field; the response exposes a matching "last" list through
		/// Last_LEADERBOARD_SCORES.
		/// </summary>
		public LeaderboardDataRequest_LEADERBOARD_SCORES SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_SCORES SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		
		/// <summary>
		/// Stored as a boolean under "social"; it is the only non-string, non-number field these
		/// requests set.
		/// </summary>
		public LeaderboardDataRequest_LEADERBOARD_SCORES SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_SCORES SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_SCORES SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
	/// <summary>
	/// Around-me counterpart for the SCORES board, sent as "AroundMeLeaderboardRequest". Unlike the
	/// data request, it has no SetOffset or SetChallengeInstanceId, so those keys cannot be set
	/// through this class.
	/// </summary>
	public class AroundMeLeaderboardRequest_LEADERBOARD_SCORES : GSTypedRequest<AroundMeLeaderboardRequest_LEADERBOARD_SCORES, AroundMeLeaderboardResponse_LEADERBOARD_SCORES>
	{
		public AroundMeLeaderboardRequest_LEADERBOARD_SCORES() : base("AroundMeLeaderboardRequest"){
			request.AddString("leaderboardShortCode", "LEADERBOARD_SCORES");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Returns the around-me response type, so its lists are read as SCORES entries.
			return new AroundMeLeaderboardResponse_LEADERBOARD_SCORES(response);
		}		
		
		
		public AroundMeLeaderboardRequest_LEADERBOARD_SCORES SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_SCORES SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_SCORES SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_SCORES SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_SCORES SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_SCORES SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_SCORES SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
namespace GameSparks.Api.Responses{
	
	/// <summary>
	/// Entry of the SCORES board. Each property looks its key up in the entry data on every read
	/// rather than storing a copy.
	/// </summary>
	public class _LeaderboardEntry_LEADERBOARD_SCORES : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_LEADERBOARD_SCORES(GSData data) : base(data){}
		/// <summary>
		/// Nullable because GetNumber returns long?, so callers must handle an entry that yields no
		/// value for "SCORE".
		/// </summary>
		public long? SCORE{
			get{
				return response.GetNumber("SCORE");
			}
		}
		/// <summary>
		/// Read by key "NAME" as a string.
		/// </summary>
		public string NAME{
			get{
				return response.GetString("NAME");
			}
		}
		public long? LEVEL{
			get{
				return response.GetNumber("LEVEL");
			}
		}
	}
	
	/// <summary>
	/// Typed data response for SCORES; it adds three list accessors mapped to SCORES entries.
	/// </summary>
	public class LeaderboardDataResponse_LEADERBOARD_SCORES : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_LEADERBOARD_SCORES(GSData data): base(data){}
		/// <summary>
		/// Builds a fresh sequence over "data" on each access, mapping elements through the SCORES
		/// entry constructor.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES> Data_LEADERBOARD_SCORES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES>(response.GetObjectList("data"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_SCORES(data);
				});
			}
		}

		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES> First_LEADERBOARD_SCORES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES>(response.GetObjectList("first"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_SCORES(data);
				});
			}
		}

		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES> Last_LEADERBOARD_SCORES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES>(response.GetObjectList("last"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_SCORES(data);
				});
			}
		}
	}
	
	/// <summary>
	/// Around-me response for SCORES, with the same mapping as the data response but built on
	/// AroundMeLeaderboardResponse.
	/// </summary>
	public class AroundMeLeaderboardResponse_LEADERBOARD_SCORES : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_LEADERBOARD_SCORES(GSData data): base(data){}
		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES> Data_LEADERBOARD_SCORES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES>(response.GetObjectList("data"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_SCORES(data);
				});
			}
		}

		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES> First_LEADERBOARD_SCORES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES>(response.GetObjectList("first"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_SCORES(data);
				});
			}
		}

		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES> Last_LEADERBOARD_SCORES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_SCORES>(response.GetObjectList("last"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_SCORES(data);
				});
			}
		}
	}
}
namespace GameSparks.Api.Requests{
	
	/// <summary>
	/// Same shape and setters as the SCORES data request; only the short code and the paired
	/// response type differ.
	/// </summary>
	public class LeaderboardDataRequest_LEADERBOARD_TIMES : GSTypedRequest<LeaderboardDataRequest_LEADERBOARD_TIMES, LeaderboardDataResponse_LEADERBOARD_TIMES>
	{
		public LeaderboardDataRequest_LEADERBOARD_TIMES() : base("LeaderboardDataRequest"){
			// Targets the TIMES board; every instance carries this short code.
			request.AddString("leaderboardShortCode", "LEADERBOARD_TIMES");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Wraps the raw response in the TIMES response type so entries expose TIME.
			return new LeaderboardDataResponse_LEADERBOARD_TIMES(response);
		}		
		
		
		public LeaderboardDataRequest_LEADERBOARD_TIMES SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_TIMES SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_TIMES SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_TIMES SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_TIMES SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_TIMES SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_TIMES SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_TIMES SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public LeaderboardDataRequest_LEADERBOARD_TIMES SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
	/// <summary>
	/// Around-me request for TIMES; like its SCORES counterpart, it has no offset or challenge
	/// setters.
	/// </summary>
	public class AroundMeLeaderboardRequest_LEADERBOARD_TIMES : GSTypedRequest<AroundMeLeaderboardRequest_LEADERBOARD_TIMES, AroundMeLeaderboardResponse_LEADERBOARD_TIMES>
	{
		public AroundMeLeaderboardRequest_LEADERBOARD_TIMES() : base("AroundMeLeaderboardRequest"){
			request.AddString("leaderboardShortCode", "LEADERBOARD_TIMES");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_LEADERBOARD_TIMES(response);
		}		
		
		
		public AroundMeLeaderboardRequest_LEADERBOARD_TIMES SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_TIMES SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_TIMES SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_TIMES SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_TIMES SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_TIMES SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_LEADERBOARD_TIMES SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
namespace GameSparks.Api.Responses{
	
	/// <summary>
	/// Entry of the TIMES board; it reads "TIME" where the SCORES entry reads "SCORE" and shares
	/// the NAME and LEVEL keys.
	/// </summary>
	public class _LeaderboardEntry_LEADERBOARD_TIMES : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_LEADERBOARD_TIMES(GSData data) : base(data){}
		/// <summary>
		/// Nullable long from GetNumber, so callers must handle a null value.
		/// </summary>
		public long? TIME{
			get{
				return response.GetNumber("TIME");
			}
		}
		public string NAME{
			get{
				return response.GetString("NAME");
			}
		}
		public long? LEVEL{
			get{
				return response.GetNumber("LEVEL");
			}
		}
	}
	
	/// <summary>
	/// Typed data response for TIMES; it maps the data, first and last lists to TIMES entries.
	/// </summary>
	public class LeaderboardDataResponse_LEADERBOARD_TIMES : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_LEADERBOARD_TIMES(GSData data): base(data){}
		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES> Data_LEADERBOARD_TIMES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES>(response.GetObjectList("data"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_TIMES(data);
				});
			}
		}

		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES> First_LEADERBOARD_TIMES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES>(response.GetObjectList("first"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_TIMES(data);
				});
			}
		}

		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES> Last_LEADERBOARD_TIMES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES>(response.GetObjectList("last"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_TIMES(data);
				});
			}
		}
	}
	
	/// <summary>
	/// Around-me response for TIMES, with the same three accessors over the around-me base.
	/// </summary>
	public class AroundMeLeaderboardResponse_LEADERBOARD_TIMES : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_LEADERBOARD_TIMES(GSData data): base(data){}
		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES> Data_LEADERBOARD_TIMES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES>(response.GetObjectList("data"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_TIMES(data);
				});
			}
		}

		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES> First_LEADERBOARD_TIMES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES>(response.GetObjectList("first"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_TIMES(data);
				});
			}
		}

		/// <summary>
		/// Maps the "last" list, the counterpart of includeLast, to TIMES entries.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES> Last_LEADERBOARD_TIMES{
			get{
				return new GSEnumerable<_LeaderboardEntry_LEADERBOARD_TIMES>(response.GetObjectList("last"), (data) =>{
					return new _LeaderboardEntry_LEADERBOARD_TIMES(data);
				});
			}
		}
	}
}
