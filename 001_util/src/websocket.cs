/*
 * Declares WebSocket ready states and a disposable socket interface. It gives local and remote
 * URLs, Task-returning open, close, message and error callbacks, proxy, endpoint and wait-time
 * setup, connect, close and ping, and byte or string sends.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace util
{
	/// <summary>
	/// Values 0 to 3 are set explicitly and stored as ushort.
	/// </summary>
	enum Ws_ready_state : ushort
	{
		connecting = 0,
		open = 1,
		closing = 2,
		closed = 3
	}
	interface IWebSocket : IDisposable
	{
		Ws_ready_state ready_state{ get; }

		bool is_closing{ get; }
		bool is_ready_for_read{ get; }

		URL local{ get; }
		URL remote{ get; }

		Func<Task> on_open{ get; set; }
		Func<Close_event_args, Task> on_close{ get; set; }
		Func<Message_event_args, Task> on_message{ get; set; }
		Func<Error_event_args, Task> on_error{ get; set; }

		void set_wait_time(TimeSpan wait_time);
		void set_proxy(URL proxy, NameValueCollection proxy_headers);
		void set_local_endpoint(IPEndPoint local);
		Task<bool> connect_async();
		Task close_async(int code, string reason);
		Task<bool> ping_async();
		
		Task<bool> send_async(byte[] buffer);
		Task<bool> send_async(string msg);
		/// <summary>
		/// Returns an int and reports the socket error through the out parameter instead of a Task.
		/// </summary>
		int try_receive_data(out SocketError err);
	}
} // ns util
