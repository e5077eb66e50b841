/*
 * Holds a host, port, optional scheme and optional server name, and renders them as a URL through
 * UriBuilder. Two URLs are equal when their display strings match, so the server name takes part
 * in equality.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;

namespace util;

internal class URL
{
    public string schema { get; set; }
    private string _host;
    public string host
    {
        get { return _host; }
        set
        {
            // Every constructor goes through this setter, so a null or empty host throws
            // ArgumentException.
            if (value.IsNullOrEmpty())
                throw new ArgumentException("Host is required!");
            _host = value;
        }
    }
    public int port { get; set; }
    public string servername { get; set; }

    public URL(string schema, string host, int port, string servername)
    {
        this.schema = schema;
        this.host = host;
        this.port = port;
        this.servername = servername;
    }
    public URL(string host, int port) : this(null, host, port, null) { }
    public URL(IPEndPoint ep)
    {
        schema = null;
        host = ep.Address.ToString();
        port = ep.Port;
        servername = null;
    }
    /// <summary>
    /// The cast throws InvalidCastException for any EndPoint that is not an IPEndPoint.
    /// </summary>
    public URL(EndPoint ep) : this((IPEndPoint)ep) { }

    /// <summary>
    /// IPAddress.Parse requires the host to be a literal IP address. A host name throws
    /// FormatException here.
    /// </summary>
    public IPEndPoint endpoint { get { return new IPEndPoint(IPAddress.Parse(host), port); } }

    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is URL))
            return false;

        return ToString() == ((URL)obj).ToString();
    }

    UriBuilder GetBuilder(string path = null)
    {
        UriBuilder b = new UriBuilder();
        b.Scheme = schema != null && !schema.Trim().IsNullOrEmpty() ? schema.Trim() : "http";
        b.Host = host;
        // When port is 0, UriBuilder keeps its default and the scheme's default port is used.
        if (port != 0)
            b.Port = port;
        b.Path = path;
        return b;
    }
    public string ToUrl(string path = null)
    {
        return GetBuilder(path).Uri.ToString();
    }
    public string ToString(bool url)
    {
        StringBuilder b = new StringBuilder(GetBuilder().Uri.ToString());
        if (!url && servername != null)
            b.Append(" (" + servername + ")");
        return b.ToString();
    }
    public override string ToString()
    {
        return ToString(url: false);
    }
}
