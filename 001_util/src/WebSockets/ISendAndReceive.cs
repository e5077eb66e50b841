/*
 * Declares an event-emitting channel that sends JSON objects or raw bytes asynchronously and
 * exposes its Etask and Mux.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
namespace util.WebSockets
{

interface ISendAndReceive : IEventEmitter<object>
{
	Task<bool> send(JObject json);
	Task<bool> send(byte[] buf);
	Etask sp{ get; }
	string ToString();
	Mux mux{ get; }
}

}
