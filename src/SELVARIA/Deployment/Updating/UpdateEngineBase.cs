/*
 * Decides when to look for a newer version and acts on the user's answer, keeping its state in a
 * Settings store that is loaded lazily and cached in db. CheckForUpdates starts a low-priority STA
 * thread that compares the time since the last check with the remind timeout. When a check is due,
 * the thread stores the new check time and then runs the check either in this process or in a
 * relaunched copy of the entry executable, which HostingEntry recognises by its marker argument.
 * UpdateCheckHost raises UpdateCheckCompleted and, unless a handler marks the event handled, shows
 * a dialog. The answer then retrieves updates, changes the remind timeout or disables automatic
 * updates. A negative remind timeout is the stored marker for disabled updates, and subclasses
 * supply HasUpdates and RunUpdateRetreivingUI.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

using System.Windows.Forms;
using System.Threading;
using SELVARIA.Deployment.Updating.Properties;


namespace SELVARIA.Deployment.Updating
{
public abstract class UpdateEngineBase
{
    /// <summary>
    /// Cached settings: null until LoadSettingsIfNecessary creates them, and set back to null by
    /// InvalidateSettingsCache so that the next access reloads them.
    /// </summary>
    Settings db;

    /// <summary>
    /// Volatile guard that keeps a second CheckForUpdates call from starting another thread while
    /// one is running; StartUpdateCheckThread clears it in its finally block.
    /// </summary>
    volatile bool startUpdateCheckThreadRunning;
    bool inProcUpdateCheck;

    bool forcedUpdateCheck;

    bool autoReenableOnManualCheck = true;

    /// <summary>
    /// Synchronized locks on this instance, so concurrent first accesses create only one Settings
    /// object. After an upgrade install it migrates the old values and clears the stale
    /// UpdateAvailable flag, then repairs missing or invalid values and saves only if something
    /// changed.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    void LoadSettingsIfNecessary()
    {
        if (null == db)
        {
            db = new Settings();
            db.Context[StringTable.GetString(-955693388)] = GetType().Assembly;

            bool settingsChanged = false;

            // upgrade after upgrade installation
            if (db.CallUpgrade)
            {
                try { db.Upgrade(); } catch (Exception exc) { Trace.TraceError(exc.ToString()); }
                db.CallUpgrade = false;

                // cleanup settings
                db.UpdateAvailable = false;

                settingsChanged = true;
            }

            DateTime utcNow = DateTime.UtcNow;
            // The check time is reset to now when it is missing, MinValue or in the future. For
            // example, a stored time two days ahead would make the elapsed time negative and hold
            // off every check until the clock caught up.
            if ((null == db[StringTable.GetString(-955694818)])
                || (DateTime.MinValue == db.LastUpdateCheckTime)
                || (db.LastUpdateCheckTime > utcNow))
            {
                db.LastUpdateCheckTime = utcNow;
                settingsChanged = true;
            }

            // Only a missing or zero timeout is replaced; a negative value is kept because it
            // means automatic updates are disabled.
            if ((null == db[StringTable.GetString(-955694750)])
                || (TimeSpan.Zero == db.RemindTimeout))
            {
                db.RemindTimeout = GetDefaultRemindTimeout();
                settingsChanged = true;
            }

            if (settingsChanged)
            {
                try
                {
                }
                finally
                {
                    db.Save();
                }
            }
        }
    }

    /// <summary>
    /// Seven days, used on first load and whenever automatic updates are re-enabled.
    /// </summary>
    protected virtual TimeSpan GetDefaultRemindTimeout()
    {
        return TimeSpan.FromDays(7);
    }

    public void CheckForUpdates()
    {
        if (!Environment.UserInteractive)
            return;

        // Returns silently if a check thread is already running.
        if (startUpdateCheckThreadRunning)
            return;
        startUpdateCheckThreadRunning = true;

        Thread startUpdateCheckThread = new Thread(StartUpdateCheckThread);
        // STA is set because the in-process path may show a WinForms dialog on this thread.
        startUpdateCheckThread.SetApartmentState(ApartmentState.STA);
        startUpdateCheckThread.Priority = ThreadPriority.Lowest;
        // An in-process check runs on a background thread that does not keep the application
        // alive; otherwise the thread is foreground until the child process is launched.
        startUpdateCheckThread.IsBackground = InProcUpdateCheck;
        startUpdateCheckThread.Start();
    }

    public void HostingEntry() 
    {
        string[] commandLineArgs = Environment.GetCommandLineArgs();
        // Acts only when there is exactly one argument and it ordinally equals the marker that
        // RunComplementaryUpdateCheck passes; otherwise it returns and normal startup continues.
        if (commandLineArgs.Length != 2)
            return;
        else
        {
            if (!commandLineArgs[1].Equals(StringTable.GetString(-955693870), StringComparison.Ordinal))
                return;
        }

        Trace.TraceInformation(StringTable.GetString(-955693327));

        try
        {
            UpdateCheckHost();
        }
        catch (Exception exc)
        {
            Trace.TraceError(exc.ToString());
        }

        // The hosting process always exits here with a fixed code, even after an error, so it
        // never goes on to run the rest of the application.
        Environment.Exit(159);
    }

    void UpdateCheckHost()
    {
        bool hasUpdates;

        Trace.TraceInformation(StringTable.GetString(-955693376));
        Trace.Indent();
        try
        {
            hasUpdates = HasUpdates();
            if (hasUpdates)
                Trace.TraceInformation(StringTable.GetString(-955693530));
            else
                Trace.TraceInformation(StringTable.GetString(-955693537));

            // Persists the result, and the setter raises UpdateAvailabilityChanged only when the
            // value changes.
            UpdateAvailable = hasUpdates;

            UpdateCheckCompletedEventArgs e = new UpdateCheckCompletedEventArgs(hasUpdates);
            OnUpdateCheckCompleted(e);

            if (!hasUpdates)
                return;

            // A handler that sets Handled suppresses the dialog.
            if (e.Handled)
                return;

            Trace.TraceInformation(StringTable.GetString(-955693453));

            ShowUserMessage();
        }
        finally
        {
            Trace.Unindent();
        }
    }

    void ShowUserMessage()
    {
        try
        {
            // These calls can throw if windows already exist in the process, so failures are
            // ignored and the dialog still shows.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
        catch
        {
        }

        switch (ShowNewVersionAvailableUI())
        {
            case NewVersionAvailableAnswer.None:
                Trace.TraceInformation(StringTable.GetString(-955693484));
                break;

            case NewVersionAvailableAnswer.Yes:
                // Perform the update
                Trace.TraceInformation(StringTable.GetString(-955693151));
                RetreiveUpdates();
                break;

            case NewVersionAvailableAnswer.RemindInOneWeek:
                Trace.TraceInformation(StringTable.GetString(-955693063));
                // Each reminder choice stores only the new timeout; LastUpdateCheckTime is left as
                // it is, so the next check is measured from the last recorded check.
                LoadSettingsIfNecessary();
                db.RemindTimeout = TimeSpan.FromDays(7);
                db.Save();
                break;

            case NewVersionAvailableAnswer.RemindInTwoWeeks:
                Trace.TraceInformation(StringTable.GetString(-955693109));
                LoadSettingsIfNecessary();
                db.RemindTimeout = TimeSpan.FromDays(14);
                db.Save();
                break;

            case NewVersionAvailableAnswer.RemindInOneMonth:
                Trace.TraceInformation(StringTable.GetString(-955693307));
                LoadSettingsIfNecessary();
                db.RemindTimeout = TimeSpan.FromDays(30);
                db.Save();
                break;

            case NewVersionAvailableAnswer.NeverRemind:
                Trace.TraceInformation(StringTable.GetString(-955693232));
                // Goes through the property, which stores a negative timeout and also clears
                // UpdateAvailable.
                AutomaticUpdatesEnabled = false;
                break;
        }
    }

    protected virtual NewVersionAvailableAnswer ShowNewVersionAvailableUI()
    {
        NewVersionAvailableAnswer answer;

        using (UpdateAvailableDialog form = new UpdateAvailableDialog())
        {
            form.Host = this;

            // Closing the dialog with Cancel counts as a two-week reminder.
            if (form.ShowDialog() == DialogResult.Cancel)
                answer = NewVersionAvailableAnswer.RemindInTwoWeeks;
            else
                answer = form.Answer;
        }

        return answer;
    }

    protected virtual void RetreiveUpdates()
    {
        RunUpdateRetreivingUI();
    }

    protected abstract bool HasUpdates();
    protected abstract void RunUpdateRetreivingUI();

    public bool InProcUpdateCheck 
    { 
        get => inProcUpdateCheck;
        set => inProcUpdateCheck = value;
    }
    public bool ForcedUpdateCheck 
    { 
        get => forcedUpdateCheck;
        set => forcedUpdateCheck = value;
    }

    void RunComplementaryUpdateCheck()
    {
        Trace.TraceInformation(StringTable.GetString(-955693918));

        // In-process mode runs the whole check on the current thread and logs failures instead of
        // throwing.
        if (InProcUpdateCheck)
        {
            // Run in-process update check
            try
            {
                UpdateCheckHost();
            }
            catch (Exception exc)
            {
                Trace.TraceError(exc.ToString());
            }
            return;
        }

        string entryAssemblyLocation = Assembly.GetEntryAssembly().Location;

        Trace.TraceInformation(StringTable.GetString(-955693840), entryAssemblyLocation);

        using Process p = new Process();
        ProcessStartInfo psi = p.StartInfo;

        psi.CreateNoWindow = true;
        psi.UseShellExecute = false;
        psi.FileName = entryAssemblyLocation;
        // This is the same marker string that HostingEntry expects as its only argument.
        psi.Arguments = StringTable.GetString(-955693870);

        // The child is not awaited; disposing p at the end of the method releases only this
        // handle.
        p.Start();
    }

    void StartUpdateCheckThread()
    {
        try
        {
            Trace.Indent();

            Trace.TraceInformation(StringTable.GetString(-955694036));

            LoadSettingsIfNecessary();

            // Get the time out for checking updates from config file

            TimeSpan remindTimeout = db.RemindTimeout;

            Trace.TraceInformation(StringTable.GetString(-955693961), remindTimeout);

            // A zero or negative timeout means updates are disabled, so nothing is checked.
            if (remindTimeout > TimeSpan.Zero)
            {
                Trace.TraceInformation(StringTable.GetString(-955693974), db.LastUpdateCheckTime);

                if (ForcedUpdateCheck)
                {
                    Trace.TraceInformation(StringTable.GetString(-955693645));
                    // A forced check makes the threshold zero, so any non-negative elapsed time
                    // passes. For example, with the last check three days ago and a seven-day
                    // timeout, 3 < 7 skips the check, but the forced 3 >= 0 runs it.
                    remindTimeout = TimeSpan.Zero;
                }

                // Get the time from the time of the last update check
                DateTime utcNow = DateTime.UtcNow;
                TimeSpan t = utcNow - db.LastUpdateCheckTime;

                if (t >= remindTimeout)
                {
                    // check for updates
                    Trace.TraceInformation(StringTable.GetString(-955693674));

                    // write the new time to the config file
                    try
                    {
                    }
                    finally
                    {
                        // The time is saved before the check runs, so a failed or crashing check
                        // still waits a full timeout before the next attempt.
                        db.LastUpdateCheckTime = utcNow;
                        db.Save();
                    }

                    RunComplementaryUpdateCheck();
                }
                else
                    Trace.TraceInformation(StringTable.GetString(-955693575));
            }
            else
                Trace.TraceInformation(StringTable.GetString(-955693623));
        }
        catch (Exception exc)
        {
            try
            {
                Trace.TraceError(exc.ToString());
            }
            catch
            {
            }
        }
        finally
        {
            // Cleared even after an exception so that later CheckForUpdates calls can start a new
            // thread.
            startUpdateCheckThreadRunning = false;
            try
            {
                Trace.Unindent();
            }
            catch
            {
            }
        }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void InvalidateSettingsCache()
    {
        db = null;
    }

    public bool AutomaticUpdatesEnabled
    {
        get
        {
            LoadSettingsIfNecessary();

            // Enabled exactly when the timeout is non-negative; the setter uses minus one hour as
            // the disabled marker.
            return (db.RemindTimeout >= TimeSpan.Zero);
        }
        set
        {
            LoadSettingsIfNecessary();

            // Disabling always clears UpdateAvailable, even when updates were already disabled.
            if (!value)
                UpdateAvailable = false;

            bool currentValue = (db.RemindTimeout >= TimeSpan.Zero);

            if (value == currentValue)
                return;

            // Re-enabling restores the default timeout, not the reminder period chosen earlier.
            if (value)
                db.RemindTimeout = GetDefaultRemindTimeout();
            else
                db.RemindTimeout = TimeSpan.FromHours(-1);

            db.Save();
        }
    }

    public bool AutomaticallyReenableUpdatesOnManualCheck 
    { 
        get => autoReenableOnManualCheck;
        set => autoReenableOnManualCheck = value;
    }

    public void ShowUpdateRetreivingUI()
    {
        // A manual check turns automatic updates back on unless this option was switched off.
        if (AutomaticallyReenableUpdatesOnManualCheck)
            AutomaticUpdatesEnabled = true;

        RunUpdateRetreivingUI();
    }

    public event EventHandler UpdateRetreivingUIVisibilityChanged;

    bool updateRetreivingUIVisible;

    public bool UpdateRetreivingUIVisible 
    { 
        get => updateRetreivingUIVisible;
        protected set
        {
            // Raises the event only on an actual change.
            if (value == updateRetreivingUIVisible)
                return;

            updateRetreivingUIVisible = value;

            EventHandler h = UpdateRetreivingUIVisibilityChanged;
            if (null != h)
                h(this, EventArgs.Empty);
        }
    }

    public virtual void AtStart(UpdateEngineStartScope scope)
    {
        if (!Environment.UserInteractive)
            return;

        // The flags are tested separately and Hosting comes first; if the hosting arguments match,
        // HostingEntry exits the process before CheckForUpdates is reached.
        if ((scope & UpdateEngineStartScope.Hosting) != 0)
            HostingEntry();

        if ((scope & UpdateEngineStartScope.CheckForUpdates) != 0)
            CheckForUpdates();
    }

    string productName;

    public string ProductName
    {
        get
        {
            // Double-checked lazy initialisation calls GetProductName at most once under the lock,
            // and the barrier publishes the value only after it has been computed.
            if (null == productName)
            {
                lock (this)
                {
                    if (null == productName)
                    {
                        string value = GetProductName();
                        Thread.MemoryBarrier();
                        productName = value;
                    }
                }
            }
            return productName;
        }
    }

    protected virtual string GetProductName()
    {
        return Application.ProductName;
    }

    public event EventHandler<UpdateCheckCompletedEventArgs> UpdateCheckCompleted;

    protected virtual void OnUpdateCheckCompleted(UpdateCheckCompletedEventArgs e)
    {
        var h = UpdateCheckCompleted;
        if (null != h)
            h(this, e);
    }

    public bool UpdateAvailable
    {
        get
        {
            LoadSettingsIfNecessary();
            return db.UpdateAvailable;
        }
        protected set
        {
            LoadSettingsIfNecessary();

            // Saves and raises UpdateAvailabilityChanged only when the stored value actually
            // changes.
            if (value != db.UpdateAvailable)
            {
                db.UpdateAvailable = value;
                db.Save();

                EventHandler e = UpdateAvailabilityChanged;
                if (null != e)
                    e(this, EventArgs.Empty);
            }
        }
    }

    public event EventHandler UpdateAvailabilityChanged;
}
}
