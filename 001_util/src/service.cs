/*
 * Wraps one Windows service by name around a ServiceController. Revalidate rebuilds the controller
 * and reads its status once. If that fails, the controller is left null, the error is logged, and
 * the service counts as invalid. Each state property re-reads the status through Status. Status
 * returns null for an invalid service, so every Is* check is then false. Start-mode changes go
 * through native service-manager calls that are opened and closed on each use.
 */
#nullable enable
using System;
using System.ServiceProcess;

namespace util
{
    class service : IDisposable
    {
        protected ServiceController? _sc;   // win service controller instance
        protected string? _name;            // service name

        public service()
        {
        }

        public service(string name)
        {
            Init(name);
        }

        // init win service controller with service name
        public service Init(string? name = null)
        {
            // Calling Init with no argument keeps the stored name and just rebuilds the
            // controller.
            _name = name ?? _name;
            Revalidate();
            return this;
        }

        // start service
        public void Start()
        {
            // Start and Stop do nothing when the controller is null.
            _sc?.Start();
        }

        public void Resume()
        {
            // Each of these property reads refreshes the status separately, so this condition can
            // query the service twice.
            if (!IsContinuing && !IsRunning)
            {
                _sc!.Continue();
            }
        }

        public void Pause()
        {
            if (!IsPausing && !IsPaused)
            {
                _sc!.Pause();
            }
        }

        // change service start mode
        private bool ChangeStartMode(ServiceStartMode mode)
        {
            // skip silently if service not exists
            if (_sc == null) return false;

            bool res = false;
            // The manager handle is opened first and the service handle second, and both are
            // closed before returning. The result is true only when the configuration change
            // succeeds.
            var scHandle = winapi.win32_err(winapi.OpenSCManager(null, null, 4u));
            if (scHandle == IntPtr.Zero)
            {
                zerr.err("failed opening service manager " + winapi.errmsg());
                return false;
            }
            else
            {
                var serviceHandle = winapi.win32_err(winapi.OpenService(scHandle, _sc.ServiceName, winapi.SERVICE_CHANGE_CONFIG | winapi.SERVICE_QUERY_CONFIG));
                if (serviceHandle == IntPtr.Zero)
                {
                    zerr.err("failed opening service " + winapi.errmsg());
                }
                else if (!winapi.win32_err(winapi.ChangeServiceConfig(serviceHandle, winapi.SERVICE_NO_CHANGE, (uint)mode, winapi.SERVICE_NO_CHANGE, null, null, IntPtr.Zero, null, null, null, null)))
                {
                    zerr.err("failed changing service " + winapi.errmsg());
                }
                else
                {
                    res = true;
                }
                winapi.CloseServiceHandle(serviceHandle);
            }
            winapi.CloseServiceHandle(scHandle);
            return res;
        }

        // enable service (automatic start at windows start)
        public bool SetStartModeAutomatic(bool enable)
        {
            // Passing false selects Manual start rather than disabling the service.
            return ChangeStartMode(enable ? ServiceStartMode.Automatic : ServiceStartMode.Manual);
        }

        // stop service
        public void Stop()
        {
            _sc?.Stop();
        }

        // release resources
        public void Dispose()
        {
            // The field is not cleared, so IsValid still reports true after Dispose.
            if (_sc != null)
            {
                _sc.Close();
                _sc.Dispose();
            }
        }

        // re-create win service controller
        protected void Revalidate()
        {
            try
            {
                _sc = new ServiceController(_name);
                // Reading Status makes the controller contact the service manager, so a missing
                // service throws here and is caught below.
                var dummy = _sc.Status;
            }
            catch
            {
                _sc = null;
                zerr.err("service " + _name + ": not exists");
            }
        }

        public bool IsValid { get => _sc != null; }

        public string? Status
        {
            get
            {
                if (!IsValid)
                {
                    return null;
                }
                try
                {
                    // Refresh is needed because ServiceController caches the status it last read.
                    _sc!.Refresh();
                    return _sc.Status.ToString();
                }
                catch (Exception ex)
                {
                    zerr.err("service " + _name + ": failed getting status " + ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// StopPending is not among the intermediate states, so CanStop is still true while the
        /// service is stopping.
        /// </summary>
        public bool CanStop { get => !IsInIntermediateStatus && !IsStopped; }

        public bool IsInIntermediateStatus { get => IsStarting || IsPausing || IsContinuing; }
        /// <summary>
        /// Comparing strings with the enum names makes a null status, from an invalid service or a
        /// failed read, come out false.
        /// </summary>
        public bool IsRunning { get => Status == nameof(ServiceControllerStatus.Running); }
        public bool IsStopped { get => Status == nameof(ServiceControllerStatus.Stopped); }
        public bool IsStarting { get => Status == nameof(ServiceControllerStatus.StartPending); }
        public bool IsStopping { get => Status == nameof(ServiceControllerStatus.StopPending); }
        public bool IsPausing { get => Status == nameof(ServiceControllerStatus.PausePending); }
        public bool IsPaused { get => Status == nameof(ServiceControllerStatus.Paused); }
        public bool IsContinuing { get => Status == nameof(ServiceControllerStatus.ContinuePending); }
    }
}
