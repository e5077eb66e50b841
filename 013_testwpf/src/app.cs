using System;
using System.Windows;
using System.Windows.Automation.Peers;

namespace test_wpf {
	/// <summary>
	/// App starts through the main method below.
	///
	/// It starts up the application and then shuts it down right away.
	/// </summary>
	public partial class App : Application {

		/// <summary>
		/// WPF requires the main thread to be single-threaded apartment; without this attribute
		/// creating the window throws.
		/// </summary>
		[STAThread]
		public static void Main( string[] args ) {

			test_service();
			
			// Preset to failure so any exit before Startup runs reports 2.
			Environment.ExitCode = 2; // fail
			new WindowAutomationPeer( new Window() );
			App app = new App();

			// if error, shut down immediately
			app.DispatcherUnhandledException += ( s, e ) => {
				Application.Current.Shutdown( 2 );
			};

			app.InitializeComponent();
			app.Startup += ( s, e ) => {
				// Reaching Startup means the framework came up, so success replaces the preset
				// failure code.
				Environment.ExitCode = 0; // normal
				Application.Current.Shutdown( 0 );
			};
			app.Run();
		}
		static void test_service() {
			try {
				var service = new System.ServiceProcess.ServiceController( "wuauserv" );
				// Reading Status forces the service query; any failure is swallowed so it never
				// changes the exit code.
				_ = service.Status;
			} catch { }
		}
	}
}
