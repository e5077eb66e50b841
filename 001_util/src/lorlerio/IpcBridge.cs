using System;
using System.IO;
using System.Threading;

namespace lorlerio
{
	/// <summary>
	/// The common part of IpcBridgeServer and IpcBridgeClient: a named pipe "lorlerio_ipc_APPID"
	/// between two processes of one app, carrying text messages one per line. Once a side is
	/// connected (OnConnect), each line read is handed to OnMessage; when the pipe breaks or Close
	/// is called, OnDisconnect wakes the side's connect loop, which waits for the next connection.
	/// </summary>
	public class IpcBridge
	{
		protected string _name;
		protected readonly string _pipeName;
		protected StreamReader _reader;
		protected StreamWriter _writer;
		protected readonly AutoResetEvent _disconnectEv = new AutoResetEvent(false);
		readonly object _writeLock = new object();

		public Action<string> OnMessage { get; set; }
		public Action OnConnected { get; set; }
		public bool IsConnected { get; private set; }

		public IpcBridge(string appid)
		{
			_pipeName = "lorlerio_ipc_" + appid;
		}

		public override string ToString() => "ipc_bridge " + _name + " " + _pipeName;

		protected void OnConnect()
		{
			_writer.AutoFlush = true;
			IsConnected = true;
			var reader = _reader;
			new Thread(() =>
				{
					try
					{
						string line;
						while((line = reader.ReadLine()) != null)
							OnMessage?.Invoke(line);
					}
					catch(Exception e)
					{
						util.zerr.info(this + ": read " + util.zerr.e2s(e));
					}
					if(_reader == reader)
						OnDisconnect();
				}){IsBackground = true}.Start();
			OnConnected?.Invoke();
		}

		protected void OnDisconnect()
		{
			if(IsConnected)
				util.zerr.notice(this + ": disconnected");
			IsConnected = false;
			_reader = null;
			_writer = null;
			_disconnectEv.Set();
		}

		/// <summary>
		/// Sends one message (a line); false when not connected or the pipe broke.
		/// </summary>
		public bool Send(string msg)
		{
			var writer = _writer;
			if(!IsConnected || writer == null)
				return false;
			try
			{
				lock(_writeLock)
					writer.WriteLine(msg);
				return true;
			}
			catch(Exception e)
			{
				util.zerr.info(this + ": send " + util.zerr.e2s(e));
				OnDisconnect();
				return false;
			}
		}
	}
}
