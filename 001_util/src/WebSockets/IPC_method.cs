    /*
     * Handler set for one server IPC command: each delegate receives the running Etask and the
     * argument, and mux returns an Etask rather than a stream.
     */
    using System;
    using Newtonsoft.Json.Linq;

    namespace util
    {
        namespace WebSockets
        {
            internal class IPC_method
            {
                /* side effect actions must be run
                 * using spawn_call */
                public Action<Etask, JToken> post { get; set; }
                public Func<Etask, JToken, Etask<JObject>> call { get; set; }
                public Func<Etask, JToken, Etask> mux { get; set; }
            }
        }
    }
