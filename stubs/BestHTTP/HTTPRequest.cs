// Stand-in for BestHTTP's HTTPRequest (real HTTP through one shared HttpClient on a background task; the callback runs on the frame loop via UnityEngine.StandInHost.Post).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
	/// <summary>
	/// Only Get and Post exist here, while BestHTTP's HTTPMethods also has Head, Put, Delete, Patch
	/// and others; because Head comes between Get and Post there, Post's number differs from
	/// BestHTTP's.
	/// </summary>
	public enum HTTPMethods { Get, Post }

	public enum HTTPRequestStates { Initial, Processing, Finished, Error, Aborted, TimedOut, ConnectionTimedOut }

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public class HTTPRequest
	{
		static readonly HttpRequestOptionsKey<TimeSpan> ConnectTimeoutKey = new HttpRequestOptionsKey<TimeSpan>("ConnectTimeout");

		// The connect step gets the request's own ConnectTimeout; running out of it throws TimeoutException.
		static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler
		{
			ConnectCallback = async (ctx, ct) =>
			{
				ctx.InitialRequestMessage.Options.TryGetValue(ConnectTimeoutKey, out TimeSpan limit);
				using var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
				cts.CancelAfter(limit);
				var socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
				try
				{
					await socket.ConnectAsync(ctx.DnsEndPoint, cts.Token);
					return new NetworkStream(socket, true);
				}
				catch (OperationCanceledException) when (!ct.IsCancellationRequested)
				{
					socket.Dispose();
					throw new TimeoutException("connect timed out");
				}
				catch
				{
					socket.Dispose();
					throw;
				}
			}
		}) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		public Uri Uri { get; }
		public HTTPMethods MethodType { get; }
		public OnRequestFinishedDelegate Callback { get; set; }
		public byte[] RawData { get; set; }
		public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
		public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
		public object Tag { get; set; }
		public HTTPRequestStates State { get; private set; }

		static int s_InFlight;
		/// The host's reading (not BestHTTP's): requests sent whose answer has not come back yet.
		public static int InFlight => s_InFlight;

		readonly CancellationTokenSource abort = new CancellationTokenSource();

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			Callback = callback;
		}

		public HTTPRequest Send()
		{
			State = HTTPRequestStates.Processing;
			Interlocked.Increment(ref s_InFlight);
			var message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri);
			if (RawData != null)
				message.Content = new ByteArrayContent(RawData);
			message.Options.Set(ConnectTimeoutKey, ConnectTimeout);
			TimeSpan timeout = Timeout;
			Task.Run(async () =>
			{
				HTTPRequestStates state;
				HTTPResponse response = null;
				using var cts = CancellationTokenSource.CreateLinkedTokenSource(abort.Token);
				cts.CancelAfter(timeout);
				try
				{
					using HttpResponseMessage answer = await Client.SendAsync(message, cts.Token);
					byte[] data = await answer.Content.ReadAsByteArrayAsync(cts.Token);
					response = new HTTPResponse((int)answer.StatusCode, data);
					state = HTTPRequestStates.Finished;
				}
				catch (Exception) when (abort.IsCancellationRequested)
				{
					state = HTTPRequestStates.Aborted;
				}
				catch (Exception e) when (e.InnerException is TimeoutException || e is TimeoutException)
				{
					state = HTTPRequestStates.ConnectionTimedOut;
				}
				catch (OperationCanceledException)
				{
					state = HTTPRequestStates.TimedOut;
				}
				catch (Exception)
				{
					state = HTTPRequestStates.Error;
				}
				Interlocked.Decrement(ref s_InFlight);
				UnityEngine.StandInHost.Post(() =>
				{
					State = state;
					Callback?.Invoke(this, response);
				});
			});
			return this;
		}
	}
}
