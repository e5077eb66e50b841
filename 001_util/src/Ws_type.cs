/*
 * An int-backed enum whose only member is legacy, at value zero.
 */
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace util
{
	enum Ws_type : int
	{
		legacy,
	}
} // ns util
