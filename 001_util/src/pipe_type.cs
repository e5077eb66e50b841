/*
 * An int-backed enum with two members, Client at zero and Server at one, for the two pipe roles.
 */
using util;
using System.IO.Pipes;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using util.WebSockets;

namespace util
{
enum pipe_type : int { Client, Server, }

} // namespace util
