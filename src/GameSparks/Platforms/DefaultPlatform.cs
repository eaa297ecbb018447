/*
 * Supplies the platform's timer, HMAC signing and web socket by delegating to GameSparksTimer,
 * GameSparksUtil.MakeHmac and GameSparksWebSocket.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Platforms
{
	public class DefaultPlatform : PlatformBase
	{
		public DefaultPlatform() : base() { }

		public override IGameSparksTimer GetTimer()
		{
			return new GameSparksTimer();
		}

		public override string MakeHmac(string stringToHmac, string secret)
		{
			return GameSparksUtil.MakeHmac(stringToHmac, secret);
		}

		public override IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
		{
			GameSparksWebSocket gsws = new GameSparksWebSocket();
			// Initializing before returning means callers always receive a socket already wired to
			// all its callbacks.
			gsws.Initialize(url, messageReceived, closed, opened, error);
			return gsws;
		}
	}
}
