/*
 * Holds build settings and a version as compile-time constants, with the version given both as one
 * dotted string and as three integers.
 */
namespace test_wpf {
	internal static class zon_conf {
		public const string CONFIG_MAKEFLAGS = "DIST=APP RELEASE=y TOKEN_SIGN=y OBFUSCATE_SDK=y CONFIG_BATREQ=y CONFIG_BAT_CYCLE=y CONFIG_BAT_PLATFORM=app_win64r_obf";
		public const string CONFIG_BUILD_DATE = "08-Apr-22 11:13:58";
		public const string ZON_VERSION = "1.292.835";
		/// <summary>
		/// These three integers must match the parts of the dotted version string, in order.
		/// </summary>
		public const int ZON_VERSION_1 = 1;
		public const int ZON_VERSION_2 = 292;
		public const int ZON_VERSION_3 = 835;
		public const string ZON_COPYRIGHT_YEAR = "2022";
	}
}
