using System;

namespace util;

/// <summary>
/// What IWebSocket hands its on_close, on_message and on_error handlers.
/// </summary>
class Close_event_args : EventArgs
{
    public ushort code { get; set; }
    public string reason { get; set; }
    public bool was_clean { get; set; }
}

class Message_event_args : EventArgs
{
    public bool is_binary { get; set; }
    public byte[] data { get; set; }
    public string text { get; set; }
}

class Error_event_args : EventArgs
{
    public string message { get; set; }
    public Exception exception { get; set; }
}
