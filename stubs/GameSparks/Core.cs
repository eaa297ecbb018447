// Stand-in for the GameSparks client core (GameSparks.Core): JSON data, typed requests and responses, the connection, its socket and timer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using GameSparks.Server;
using UnityEngine;

namespace GameSparks.Core
{
    // JSON text to and from plain values: Dictionary<string, object>, List<object>, string, long, double, bool, null.
    static class GSJson
    {
        static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Write(object value)
        {
            return JsonSerializer.Serialize(value, sOptions);
        }

        public static Dictionary<string, object> Read(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return ToValue(doc.RootElement) as Dictionary<string, object>;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = ToValue(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement i in e.EnumerateArray()) list.Add(ToValue(i));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long n) ? n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }

    public class GSData
    {
        protected Dictionary<string, object> mData;

        public GSData() : this(null) { }

        public GSData(Dictionary<string, object> data)
        {
            mData = data ?? new Dictionary<string, object>();
        }

        public Dictionary<string, object> BaseData { get { return mData; } }

        public string JSON { get { return GSJson.Write(mData); } }

        public bool ContainsKey(string name) { return mData.ContainsKey(name); }

        public long? GetNumber(string name)
        {
            mData.TryGetValue(name, out object v);
            if (v is long || v is int || v is double) return Convert.ToInt64(v);
            return null;
        }

        public string GetString(string name)
        {
            mData.TryGetValue(name, out object v);
            return v as string;
        }

        public List<GSData> GetObjectList(string name)
        {
            mData.TryGetValue(name, out object v);
            if (!(v is List<object> items)) return null;
            List<GSData> list = new List<GSData>();
            foreach (object item in items) list.Add(new GSData(item as Dictionary<string, object>));
            return list;
        }
    }

    public class GSObject : GSData
    {
        public GSObject(Dictionary<string, object> data) : base(data) { }
    }

    public class GSRequestData : GSData
    {
        public GSRequestData AddString(string name, string value) { mData[name] = value; return this; }

        public GSRequestData AddNumber(string name, long value) { mData[name] = value; return this; }

        public GSRequestData AddBoolean(string name, bool value) { mData[name] = value; return this; }

        public GSRequestData AddStringList(string name, List<string> value)
        {
            mData[name] = value == null ? null : new List<object>(value);
            return this;
        }
    }

    // Wraps each object of a reply's list as it is enumerated; a missing list enumerates as empty.
    public class GSEnumerable<T> : IEnumerable<T>
    {
        readonly List<GSData> mList;
        readonly Func<GSData, T> mWrap;

        public GSEnumerable(List<GSData> list, Func<GSData, T> wrap)
        {
            mList = list;
            mWrap = wrap;
        }

        public IEnumerator<T> GetEnumerator()
        {
            if (mList == null) yield break;
            foreach (GSData data in mList) yield return mWrap(data);
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class GSTypedResponse
    {
        protected GSData response;

        public GSTypedResponse(GSData data)
        {
            response = data ?? new GSData();
        }

        public bool HasErrors { get { return response.ContainsKey("error"); } }

        public string JSONString { get { return response.JSON; } }
    }

    public abstract class GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
    {
        protected GSRequestData request = new GSRequestData();

        protected GSTypedRequest(string requestType)
        {
            request.AddString("@class", "." + requestType);
        }

        public Dictionary<string, object> JSONData { get { return request.BaseData; } }

        protected abstract GSTypedResponse BuildResponse(GSObject response);

        // The request goes out as it is now; the callback gets the reply (or an error) on a later frame.
        public void Send(Action<TResponse> callback)
        {
            GS.Send(request, (reply) =>
            {
                TResponse typed = (TResponse)BuildResponse(reply);
                if (callback != null) callback(typed);
            });
        }
    }

    public static class GameSparksUtil
    {
        // HMAC-SHA256 of the text under the secret, in base 64.
        public static string MakeHmac(string stringToHmac, string secret)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToHmac)));
            }
        }
    }

    public interface IGameSparksTimer
    {
        void Initialize(float seconds, Action elapsed);
        void Update();
        void Stop();
    }

    // Calls back once, at the first Update when the seconds have passed (unscaled: a paused game still times out).
    public class GameSparksTimer : IGameSparksTimer
    {
        float mDue;
        Action mElapsed;

        public void Initialize(float seconds, Action elapsed)
        {
            mDue = Time.realtimeSinceStartup + seconds;
            mElapsed = elapsed;
        }

        public void Update()
        {
            if (mElapsed == null || Time.realtimeSinceStartup < mDue) return;
            Action elapsed = mElapsed;
            mElapsed = null;
            elapsed();
        }

        public void Stop() { mElapsed = null; }
    }

    public interface IGameSparksWebSocket
    {
        void Open();
        void Send(string message);
        void Close();
        void Update();
    }

    // An in-process socket to the server stand-in: what arrives waits until the next Update hands it on.
    public class GameSparksWebSocket : IGameSparksWebSocket
    {
        string mUrl;
        Action<string> mMessageReceived;
        Action mClosed;
        Action mOpened;
        Action<string> mError;
        GameSparksServer.Connection mConnection;
        readonly Queue<Action> mInbox = new Queue<Action>();

        public void Initialize(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
        {
            mUrl = url;
            mMessageReceived = messageReceived;
            mClosed = closed;
            mOpened = opened;
            mError = error;
        }

        public void Open()
        {
            // DOTween's WebSocket opens a network connection to the given URL, but here only the
            // in-process server's URL connects; any other URL queues an error that fires on the
            // next Update.
            if (mUrl != GameSparksServer.URL)
            {
                mInbox.Enqueue(() => mError("cannot connect to " + mUrl));
                return;
            }
            mInbox.Enqueue(mOpened);
            mConnection = GameSparksServer.Connect((message) => mInbox.Enqueue(() => mMessageReceived(message)), Dropped);
        }

        public void Send(string message)
        {
            if (mConnection == null)
            {
                mInbox.Enqueue(() => mError("socket not open"));
                return;
            }
            GameSparksServer.Receive(mConnection, message);
        }

        public void Close()
        {
            if (mConnection != null) Dropped();
        }

        void Dropped()
        {
            mConnection = null;
            mInbox.Enqueue(mClosed);
        }

        // Hands on what had arrived before this call; anything that arrives meanwhile waits for the next one.
        public void Update()
        {
            for (int n = mInbox.Count; n > 0; --n) mInbox.Dequeue()();
        }
    }

    // The client side of the connection: the handshake, the requests waiting for replies, and their timeouts.
    public static class GS
    {
        public static event Action<bool> GameSparksAvailable;

        public const float REQUEST_TIMEOUT = 10f;

        class Pending
        {
            public string mId;
            public string mJson;
            public Action<GSObject> mDone;
            public IGameSparksTimer mTimer;
            public bool mSent;
        }

        static PlatformBase sPlatform;
        static IGameSparksWebSocket sSocket;
        static bool sAvailable;
        static int sNextId;
        static readonly List<Pending> sPending = new List<Pending>();

        // The secret that the client and the server stand-in share.
        internal static string Secret
        {
            get
            {
                string secret = Environment.GetEnvironmentVariable("GAME_SPARKS_SECRET");
                return string.IsNullOrEmpty(secret) ? "match-three-local-secret" : secret;
            }
        }

        internal static void Connect(PlatformBase platform)
        {
            if (sSocket != null) sSocket.Close();
            sPlatform = platform;
            sAvailable = false;
            sSocket = platform.GetSocket(GameSparksServer.URL, OnMessage, OnClosed, OnOpened, OnError);
            sSocket.Open();
        }

        internal static void Update(PlatformBase platform)
        {
            if (platform != sPlatform) return;
            sSocket.Update();
            foreach (Pending p in sPending.ToArray()) p.mTimer.Update();
        }

        internal static void Send(GSData data, Action<GSObject> done)
        {
            Pending p = new Pending();
            p.mId = (++sNextId).ToString();
            p.mDone = done;
            Dictionary<string, object> json = new Dictionary<string, object>(data.BaseData);
            json["requestId"] = p.mId;
            p.mJson = GSJson.Write(json);
            if (sPlatform == null)
            {
                Fail(p, "NOT_CONNECTED");
                return;
            }
            p.mTimer = sPlatform.GetTimer();
            p.mTimer.Initialize(REQUEST_TIMEOUT, () => Fail(p, "TIMEOUT"));
            sPending.Add(p);
            if (sAvailable) Transmit(p);
        }

        static void Transmit(Pending p)
        {
            p.mSent = true;
            sSocket.Send(p.mJson);
        }

        static void Finish(Pending p, GSObject reply)
        {
            sPending.Remove(p);
            if (p.mTimer != null) p.mTimer.Stop();
            p.mDone(reply);
        }

        static void Fail(Pending p, string reason)
        {
            Dictionary<string, object> error = new Dictionary<string, object> { { "connection", reason } };
            Finish(p, new GSObject(new Dictionary<string, object> { { "requestId", p.mId }, { "error", error } }));
        }

        static void OnMessage(string message)
        {
            GSObject reply = new GSObject(GSJson.Read(message));
            if (reply.GetString("@class") == ".AuthenticatedConnectResponse")
            {
                string nonce = reply.GetString("nonce");
                if (reply.ContainsKey("error"))
                {
                    Debug.Log("GameSparks: connection refused: " + message);
                }
                else if (nonce != null)
                {
                    Dictionary<string, object> answer = new Dictionary<string, object>();
                    answer["@class"] = ".AuthenticatedConnectRequest";
                    answer["hmac"] = sPlatform.MakeHmac(nonce, Secret);
                    sSocket.Send(GSJson.Write(answer));
                }
                else
                {
                    sAvailable = true;
                    foreach (Pending p in sPending.ToArray()) if (!p.mSent) Transmit(p);
                    if (GameSparksAvailable != null) GameSparksAvailable(true);
                }
                return;
            }
            Pending pending = sPending.Find((p) => p.mId == reply.GetString("requestId"));
            if (pending != null) Finish(pending, reply);
        }

        static void OnOpened() { }

        /// <summary>
        /// Here the connection stays down after a drop, because nothing reconnects, whereas the
        /// GameSparks client tries again on its own. Requests already sent then end only through
        /// their timeouts.
        /// </summary>
        static void OnClosed()
        {
            bool wasAvailable = sAvailable;
            sAvailable = false;
            if (wasAvailable && GameSparksAvailable != null) GameSparksAvailable(false);
        }

        static void OnError(string error)
        {
            Debug.Log("GameSparks: " + error);
        }
    }

    // The component that runs the client: it connects when it starts and, each frame, takes in replies and times requests out.
    public abstract class PlatformBase : MonoBehaviour
    {
        protected PlatformBase() { }

        protected virtual void Start()
        {
            // This connects straight to the in-process server with no API key or settings, unlike
            // the GameSparks platform, which builds its service URL from the configured API key
            // and credentials.
            GS.Connect(this);
        }

        protected virtual void Update()
        {
            GS.Update(this);
        }

        public abstract IGameSparksTimer GetTimer();

        public abstract string MakeHmac(string stringToHmac, string secret);

        public abstract IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error);
    }
}
