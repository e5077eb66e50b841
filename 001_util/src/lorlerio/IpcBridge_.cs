/*
 * Links two processes over a named pipe using Unicode text streams, with one side acting as server
 * and the other as client. Each constructor starts a background loop that opens the pipe, creates
 * a new reader and writer, and calls OnConnect. The loop then blocks on _disconnectEv until it is
 * signalled, and starts over. Close sets _closed before calling OnDisconnect, so the loop exits
 * instead of reconnecting. Failures are logged and retried after a 500 ms pause.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace lorlerio
{
	public class IpcBridgeServer : IpcBridge
	{
		NamedPipeServerStream _server;
		bool _closed;

		public IpcBridgeServer(string appid)
			: base(appid)
		{
			_name = "server";
			// Listen returns at once because the accept loop runs on a task.
			Listen();
		}

		public void Close()
		{
			_closed = true;
			OnDisconnect();
			_server.Close();
		}

		void Listen()
		{
			var _ = Task.Factory.StartNew(() =>
				{
					while(!_closed)
					{
						try
						{
							_server = CreateServer();

							util.zerr.notice(this + ": wait for connection");
							_server.WaitForConnection();
							// _closed is checked again because Close may have run while this side
							// was waiting.
							if(_closed)
								break;

							util.zerr.notice(this + ": connected");

							_reader = new StreamReader(_server, System.Text.Encoding.Unicode);
							_writer = new StreamWriter(_server, System.Text.Encoding.Unicode);

							OnConnect();

							_disconnectEv.WaitOne();

							_server.Close();
						}
						catch(Exception e)
						{
							if(_server != null)
								_server.Close();
							util.zerr.err(util.zerr.e2s(e, true));
							Thread.Sleep(500);
						}
					}
				});
		}

		NamedPipeServerStream CreateServer()
		{
			// custom security - Everyone can access
			var security = new System.IO.Pipes.PipeSecurity();
			security.SetAccessRule(new System.IO.Pipes.PipeAccessRule(
				new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
				System.IO.Pipes.PipeAccessRights.ReadWrite, 
				System.Security.AccessControl.AccessControlType.Allow));

			// Only one instance is allowed, so a new server stream is built for each round of the
			// loop.
			return new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous, 0, 0, security);
		}
	}

	public class IpcBridgeClient : IpcBridge
	{
		NamedPipeClientStream _client;
		bool _closed;
		public Action OnTimeout { get; set; }

		/// <summary>
		/// Connect timeout in milliseconds, used on each attempt.
		/// </summary>
		int _timeout = 3000;

		public IpcBridgeClient(string appid)
			: base(appid)
		{
			_name = "client";
			Connect();
		}

		public IpcBridgeClient(string appid, int timeout)
			: this(appid)
		{
			_timeout = timeout;
		}

		public void Close()
		{
			_closed = true;
			OnDisconnect();
			_client.Close();
		}

		void Connect()
		{
			new Thread(() =>
				{
					while(!_closed)
					{
						try
						{
							// Closes the previous round's stream before a new attempt.
							if(_client != null)
								_client.Close();

							_client = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
							_client.Connect(_timeout);
							if(_closed)
								break;

							util.zerr.notice(this + ": connected");

							_writer = new StreamWriter(_client, System.Text.Encoding.Unicode);
							_reader = new StreamReader(_client, System.Text.Encoding.Unicode);

							OnConnect();
						
							_disconnectEv.WaitOne();
						}
						catch(TimeoutException te)
						{
							// OnTimeout runs on each failed attempt, so it can fire many times
							// while no server exists.
							if(OnTimeout != null)
								OnTimeout();

							util.zerr.err(util.zerr.e2s(te, true));
							Thread.Sleep(500);
						}
						catch(Exception e)
						{
							util.zerr.err(util.zerr.e2s(e, true));
							Thread.Sleep(500);
						}
					}
				}){IsBackground=true}.Start();
		}
	}
}
