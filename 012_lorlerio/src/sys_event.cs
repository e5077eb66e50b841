/*
 * Listens on its own thread for Windows power-setting and session-change messages and republishes
 * them as events on a shared emitter. The first access to shared starts the thread. The thread
 * creates a hidden form, registers its handle for session and power-setting notifications, and
 * runs a message loop. The form's WndProc decodes each notification and calls emitAsync with an
 * event name and an int value. stop unregisters everything, closes the form, aborts the thread and
 * clears shared, so the next access starts a new instance.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;

using util;

namespace lorlerio {
	class sys_event: EventEmitter<int> {
		private Thread sys_thread;
		private Form sys_form;
		private IntPtr hwnd;
		private IntPtr pwr_monitor_power_on;
		private IntPtr pwr_acdc_power_source;
		private IntPtr pwr_battery_percentage;
		private IntPtr pwr_global_user_presence;
		private IntPtr pwr_console_display_state;

		private static sys_event _shared;
		/// <summary>
		/// Created on first access, which also starts the listener thread.
		/// </summary>
		public static sys_event shared {
			get {
				if(_shared == null) {
					_shared = new sys_event();
				}
				return _shared;
			}
		}

		private sys_event() {
			sys_thread = new Thread(new ThreadStart(sys_thread_cb));
			sys_thread.Start();
		}
		
		public void stop() {
			// this is force quit
			unreg_notify(ref pwr_monitor_power_on);
			unreg_notify(ref pwr_acdc_power_source);
			unreg_notify(ref pwr_battery_percentage);
			unreg_notify(ref pwr_global_user_presence);
			unreg_notify(ref pwr_console_display_state);
			if(hwnd != IntPtr.Zero) {
				winapi.WTSUnRegisterSessionNotification(hwnd);
			}
			if(sys_form != null) {
				sys_form.InvokeIfRequired(sys_form.Close);
				sys_form = null;
			}
			if(sys_thread != null && sys_thread.IsAlive) {
				sys_thread.Abort();
			}
			sys_thread = null;
			_shared = null;
		}
		
		/// <summary>
		/// hwnd must already be set; flag 0 sends notifications to that window handle.
		/// </summary>
		private IntPtr reg_notify(Guid guid) {
			// DEVICE_NOTIFY_WINDOW_HANDLE
			return winapi.RegisterPowerSettingNotification(hwnd, ref guid, 0);
		}

		/// <summary>
		/// The field is zeroed after unregistering so the handle is not reused.
		/// </summary>
		private void unreg_notify(ref IntPtr handle) {
			winapi.UnregisterPowerSettingNotification(handle);
			handle = IntPtr.Zero;
		}

		private void sys_thread_cb() {
			sys_form = new sys_event_wnd();
			// Reading Handle creates the window on this thread, so its messages are delivered by
			// the Application.Run loop below on the same thread.
			hwnd = sys_form.Handle;

			winapi.WTSRegisterSessionNotification(hwnd, winapi.NOTIFY_FOR_THIS_SESSION);
			pwr_acdc_power_source = reg_notify(winapi.GUID_ACDC_POWER_SOURCE);
			pwr_battery_percentage = reg_notify(winapi.GUID_BATTERY_PERCENTAGE_REMAINING);
			pwr_global_user_presence = reg_notify(winapi.GUID_GLOBAL_USER_PRESENCE);
			// Before Windows 8.1 the monitor power setting is used, otherwise the console display
			// state; WndProc reports both as "monitor_power".
			if(os.version < Platform.ID.Win81) {
				pwr_monitor_power_on = reg_notify(winapi.GUID_MONITOR_POWER_ON);
			}
			else {
				// Win81+
				pwr_console_display_state = reg_notify(winapi.GUID_CONSOLE_DISPLAY_STATE);
			}

			Application.Run(sys_form);
		}

		class sys_event_wnd: Form {
			private System.ComponentModel.IContainer components;

			public sys_event_wnd() {
				InitializeComponent();
			}
			
			private void on_load(object sender, EventArgs e) {
			}
			private void on_closing(object sender, EventArgs e) {
			}

			/// <summary>
			/// Notifications that are recognised are consumed and not passed to the base handler;
			/// unknown ones and undefined values fall through to it.
			/// </summary>
			protected override void WndProc(ref Message m) {
				bool eat = false;
				switch(m.Msg) {
					case winapi.WM_POWERBROADCAST: {
						switch(m.WParam.ToInt32()) {
							case winapi.PBT_POWERSETTINGCHANGE: {
								if(m.LParam != IntPtr.Zero) {
									var setting = m.LParam.ToStructure<winapi.POWERBROADCAST_SETTING>();
									// The setting's value follows the structure header, and its
									// first 4 bytes are read as an int.
									var v = Marshal.ReadInt32(m.LParam + Marshal.SizeOf(setting));
									if(setting.PowerSetting == winapi.GUID_ACDC_POWER_SOURCE) {
										if(!Enum.IsDefined(typeof(winapi.POWER_SOURCE), v)) {
											zerr.notice($"sys_event power_source: unknown {v}");
											// The break leaves eat false, so the message still
											// goes to the base handler.
											break;
										}
										zerr.notice($"sys_event power_source: {Enum.GetName(typeof(winapi.POWER_SOURCE), v)}");
										sys_event.shared.emitAsync("power_source", v);
									}
									else if(setting.PowerSetting == winapi.GUID_BATTERY_PERCENTAGE_REMAINING) {
										zerr.notice($"sys_event batter_percentage: {v}%");
										sys_event.shared.emitAsync("battery_percentage", v);
									}
									else if(setting.PowerSetting == winapi.GUID_MONITOR_POWER_ON || setting.PowerSetting == winapi.GUID_CONSOLE_DISPLAY_STATE) {
										if(!Enum.IsDefined(typeof(winapi.MONITOR_POWER), v)) {
											zerr.notice($"sys_event monitor_power: unknown {v}");
											break;
										}
										zerr.notice($"sys_event monitor_power: {Enum.GetName(typeof(winapi.MONITOR_POWER), v)}");
										sys_event.shared.emitAsync("monitor_power", v);
									}
									else if(setting.PowerSetting == winapi.GUID_GLOBAL_USER_PRESENCE) {
										if(!Enum.IsDefined(typeof(winapi.USER_PRESENCE), v)) {
											zerr.notice($"sys_event user_presence: unknown {v}");
											break;
										}
										zerr.notice($"sys_event user_presence: {Enum.GetName(typeof(winapi.USER_PRESENCE), v)}");
										sys_event.shared.emitAsync("user_presence", v);
									}
									else {
										zerr.notice($"sys_event unknown guid {setting.PowerSetting}");
										break;
									}
									eat = true;
								}
								break;
							}
							default:
								zerr.notice($"WM_POWERBROADCAST unknown 0x{m.WParam.ToString("X")}");
								break;
						}
						break;
					}
					case winapi.WM_WTSSESSION_CHANGE:
						// The session id from LParam is shifted left 8 bits and ORed with the
						// WParam code; for example, LParam 1 and WParam 5 give 261.
						sys_event.shared.emitAsync("session_change", m.LParam.ToInt32() << 8 | m.WParam.ToInt32());
						eat = true;
						break;
				}
				if(!eat) {
					base.WndProc(ref m);
				}
			}
			protected override void Dispose(bool disposing) {
				if(disposing && (components != null)) {
					components.Dispose();
				}
				base.Dispose(disposing);
			}
		
			/// <summary>
			/// Sets up a zero-size, borderless, hidden form kept out of the taskbar, which exists
			/// only to receive messages.
			/// </summary>
			private void InitializeComponent() {
				this.SuspendLayout();
				this.AutoScaleDimensions = new SizeF(6F, 13F);
				this.AutoScaleMode = AutoScaleMode.Font;
				this.ClientSize = new Size(0, 0);
				this.FormBorderStyle = FormBorderStyle.None;
				this.Name = "lorverel_sys_event_wnd";
				this.Text = "lorverel_sys_event_wnd";
				this.WindowState = FormWindowState.Normal;
				this.Visible = false;
				this.ShowInTaskbar = false;
				this.Load += new EventHandler(on_load);
				this.FormClosing += new FormClosingEventHandler(on_closing);
				this.ResumeLayout(false);
			}
		}
	}
}
