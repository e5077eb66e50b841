using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using util;

namespace lorlerio {

/// <summary>
/// The SDK's settings. Setting peer emits "peer"; update() emits "update", for listeners to read
/// the settings again. txt_culture, when set, picks the views' strings. default_password is the
/// built-in password of str_cipher's stream format: that value is not in this repository, so it is
/// unset (blocks under it do not decrypt) unless the host sets it.
/// </summary>
static class conf {
    public static string txt_culture;
    public static string default_password;
    public static readonly EventEmitter<object> events = new EventEmitter<object>();

    static bool _peer;
    public static bool peer {
        get { return _peer; }
        set {
            if (_peer == value)
                return;
            _peer = value;
            events.emit("peer", value);
        }
    }

    public static void update() {
        events.emit("update", null);
    }

    /// <summary>
    /// Values kept across runs, in a json file (dir: %LOCALAPPDATA%\lorlerio, or what
    /// LORLERIO_DATA names).
    /// </summary>
    public class Persistent {
        static Persistent _shared;
        public static Persistent shared {
            get { return _shared ??= new Persistent(Path.Combine(
                Environment.GetEnvironmentVariable("LORLERIO_DATA") ??
                Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData), "lorlerio"),
                "persistent.json")); }
        }

        readonly string path;
        readonly JObject values;

        public Persistent(string path) {
            this.path = path;
            try {
                values = System.IO.File.Exists(path) ?
                    JObject.Parse(System.IO.File.ReadAllText(path)) : new JObject();
            } catch (Exception e) {
                zerr.err("persistent: failed reading " + path, e);
                values = new JObject();
            }
        }

        public JToken get(string k) {
            lock (values)
                return values[k];
        }

        /// <summary>
        /// With save, the file is written now; otherwise at the next save.
        /// </summary>
        public void set(string k, object v, bool save) {
            lock (values)
                values[k] = v == null ? JValue.CreateNull() : JToken.FromObject(v);
            if (save)
                this.save();
        }

        public void inc(string k) {
            lock (values)
                values[k] = (values[k]?.Value<long>() ?? 0) + 1;
            save();
        }

        public void save() {
            try {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string s;
                lock (values)
                    s = values.ToString(Formatting.Indented);
                System.IO.File.WriteAllText(path, s);
            } catch (Exception e) {
                zerr.err("persistent: failed writing " + path, e);
            }
        }
    }
}

/// <summary>
/// The user's answer to the consent views; a change of choice emits "choice_change".
/// </summary>
class Consent : EventEmitter<int> {
    public enum CHOICE { NONE, AGREE, DISAGREE }

    public static readonly Consent shared = new Consent();

    CHOICE _choice;
    public CHOICE choice {
        get { return _choice; }
        set {
            if (_choice == value)
                return;
            _choice = value;
            emit("choice_change", (int)value);
        }
    }
}

static class Platform {
    public enum ID { Unknown, WinXP, WinVista, Win7, Win8, Win81, Win10 }
}

static class os {
    /// <summary>
    /// The Windows version this process runs on (as the process is told it), Unknown elsewhere.
    /// </summary>
    public static Platform.ID version {
        get {
            var v = Environment.OSVersion;
            if (v.Platform != PlatformID.Win32NT)
                return Platform.ID.Unknown;
            var n = v.Version;
            if (n.Major >= 10) return Platform.ID.Win10;
            if (n.Major == 6 && n.Minor >= 3) return Platform.ID.Win81;
            if (n.Major == 6 && n.Minor == 2) return Platform.ID.Win8;
            if (n.Major == 6 && n.Minor == 1) return Platform.ID.Win7;
            if (n.Major == 6) return Platform.ID.WinVista;
            if (n.Major == 5) return Platform.ID.WinXP;
            return Platform.ID.Unknown;
        }
    }
}

}
