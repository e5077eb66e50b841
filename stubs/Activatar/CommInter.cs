// Stand-in for the inter-program messaging of the outside licensing library `Activatar` (not served
// by any registry). A message goes to the receiving program through a local named pipe named after
// the receiver's id; with no receiver listening on this machine, Send returns false.
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;

namespace Activatar.Msg
{
	public enum MessageType { TextMessage }
	public enum MessageStatus { Normal }
	public enum MessageSecType { NONSECURE }

	public class MessageArguments
	{
		public MessageType Type { get; set; }
		// A string in unmanaged memory (Marshal.StringToHGlobalUni) for a TextMessage.
		public IntPtr PointerToValue { get; set; }
		public MessageStatus Status { get; set; }
		public MessageSecType SecType { get; set; }
	}
}

namespace Activatar
{
	public class CommInterMessage
	{
		public int ReceiverId { get; }
		public int MessageId { get; }
		public Msg.MessageArguments Arguments { get; }

		public CommInterMessage (int receiverId, int messageId, Msg.MessageArguments arguments)
		{
			ReceiverId = receiverId;
			MessageId = messageId;
			Arguments = arguments;
		}
	}

	public class CommInterServer
	{
		public bool Send (CommInterMessage message)
		{
			var args = message.Arguments;
			string text = args.Type == Msg.MessageType.TextMessage && args.PointerToValue != IntPtr.Zero
				? Marshal.PtrToStringUni (args.PointerToValue) : "";
			try {
				using (var pipe = new NamedPipeClientStream (".", "Activatar.CommInter." + message.ReceiverId, PipeDirection.Out)) {
					pipe.Connect (200);
					using (var writer = new StreamWriter (pipe)) {
						writer.WriteLine (string.Join ("\t", message.MessageId, args.Type, args.Status, args.SecType, text));
					}
				}
				return true;
			} catch (Exception e) when (e is TimeoutException || e is IOException) {
				return false;
			}
		}
	}
}
