/*
 * Tests UpdateEngineBase's check scheduling and its handling of the new-version prompt. Engine
 * counts HasUpdates calls and retrievals, returns a scripted answer, and runs the private bodies
 * StartUpdateCheckThread and UpdateCheckHost by reflection. Each test first saves Settings with a
 * chosen last check time, remind timeout and UpdateAvailable flag, runs one body, and then reads a
 * fresh Settings to see what the engine saved.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SELVARIA.Deployment.Updating;
using SELVARIA.Deployment.Updating.Properties;
using Xunit;

public class UpdateEngineTests
{
    sealed class Engine : UpdateEngineBase
    {
        public bool Updates;
        public int Checks, Retrievals;
        public NewVersionAvailableAnswer? Answer;   // null shows the real dialog

        protected override bool HasUpdates() { Checks++; return Updates; }
        protected override void RunUpdateRetreivingUI() => Retrievals++;
        protected override string GetProductName() => "test";
        /// <summary>
        /// With Answer left null the base dialog opens; the RealDialog test relies on this.
        /// </summary>
        protected override NewVersionAvailableAnswer ShowNewVersionAvailableUI() => Answer ?? base.ShowNewVersionAvailableUI();

        /// <summary>Runs a private body as AtStart would on a host where the user is interactive.</summary>
        public void Run(string body) =>
            typeof(UpdateEngineBase).GetMethod(body, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
    }

    static Engine Start(DateTime lastCheck, TimeSpan remind, bool updateAvailable = false)
    {
        // Saved before the engine is built, so the engine reads these values rather than earlier
        // ones.
        new Settings { CallUpgrade = false, UpdateAvailable = updateAvailable, LastUpdateCheckTime = lastCheck, RemindTimeout = remind }.Save();
        // The assertions come right after Run, so they rely on the check having finished on the
        // calling thread.
        return new Engine { InProcUpdateCheck = true };
    }

    [Fact]
    public void DueCheck_RunsInProcess_SavesItsTime_AndRaisesTheEvent()
    {
        // The last check was 8 days ago and the interval is 7 days, so a check is due.
        var engine = Start(DateTime.UtcNow.AddDays(-8), TimeSpan.FromDays(7));
        UpdateCheckCompletedEventArgs result = null;
        engine.UpdateCheckCompleted += (s, e) => result = e;

        engine.Run("StartUpdateCheckThread");

        Assert.Equal(1, engine.Checks);
        Assert.False(result.HasUpdates);
        // The saved check time must lie within a minute of now.
        Assert.InRange(DateTime.UtcNow - new Settings().LastUpdateCheckTime, TimeSpan.Zero, TimeSpan.FromMinutes(1));
    }

    [Theory]
    [InlineData(1, 7, false, 0)]    // not due yet
    [InlineData(1, 7, true, 1)]     // forced: any check is due
    [InlineData(30, -1, true, 0)]   // automatic updates off
    public void Interval_DecidesWhetherACheckRuns(int daysAgo, int remindDays, bool forced, int checks)
    {
        // Tracing the rows: 1 day against a 7-day interval gives no check, and forcing it gives
        // one. 30 days with a negative interval gives none even when forced.
        var engine = Start(DateTime.UtcNow.AddDays(-daysAgo), TimeSpan.FromDays(remindDays));
        engine.ForcedUpdateCheck = forced;

        engine.Run("StartUpdateCheckThread");

        Assert.Equal(checks, engine.Checks);
    }

    [Fact]
    public void FirstRun_SetsTheCheckTimeToNow_AndTheDefaultInterval()
    {
        // MinValue counts as a first run: no check is made, the interval is set to 7 days and the
        // check time to now.
        var engine = Start(DateTime.MinValue, TimeSpan.Zero);

        engine.Run("StartUpdateCheckThread");

        var saved = new Settings();
        Assert.Equal(0, engine.Checks);
        Assert.Equal(TimeSpan.FromDays(7), saved.RemindTimeout);
        Assert.InRange(DateTime.UtcNow - saved.LastUpdateCheckTime, TimeSpan.Zero, TimeSpan.FromMinutes(1));
    }

    [Theory]
    [InlineData(NewVersionAvailableAnswer.Yes, 1, 3)]
    [InlineData(NewVersionAvailableAnswer.RemindInOneWeek, 0, 7)]
    [InlineData(NewVersionAvailableAnswer.RemindInTwoWeeks, 0, 14)]
    [InlineData(NewVersionAvailableAnswer.RemindInOneMonth, 0, 30)]
    public void PromptAnswer_Acts(NewVersionAvailableAnswer answer, int retrievals, int remindDays)
    {
        // With a 3-day interval, Yes leaves 3 days and retrieves once; the remind answers store 7,
        // 14 or 30 days and retrieve nothing.
        var engine = Start(DateTime.UtcNow, TimeSpan.FromDays(3));
        engine.Updates = true;
        engine.Answer = answer;

        engine.Run("UpdateCheckHost");

        Assert.True(engine.UpdateAvailable);
        Assert.Equal(retrievals, engine.Retrievals);
        Assert.Equal(TimeSpan.FromDays(remindDays), new Settings().RemindTimeout);
    }

    [Fact]
    public void NeverRemind_TurnsAutomaticUpdatesOff_AndTheManualCheckBackOn()
    {
        var engine = Start(DateTime.UtcNow, TimeSpan.FromDays(7));
        engine.Updates = true;
        engine.Answer = NewVersionAvailableAnswer.NeverRemind;

        engine.Run("UpdateCheckHost");

        Assert.False(engine.AutomaticUpdatesEnabled);
        Assert.False(new Settings().UpdateAvailable);
        // A negative timeout is what the -1 row of the Interval test treats as off.
        Assert.True(new Settings().RemindTimeout < TimeSpan.Zero);

        // A manual retrieval still runs once and puts the interval back to 7 days.
        engine.ShowUpdateRetreivingUI();

        Assert.Equal(1, engine.Retrievals);
        Assert.Equal(TimeSpan.FromDays(7), new Settings().RemindTimeout);
    }

    [Fact]
    public void HandledEvent_SuppressesThePrompt()
    {
        var engine = Start(DateTime.UtcNow, TimeSpan.FromDays(7));
        engine.Updates = true;
        engine.Answer = NewVersionAvailableAnswer.Yes;
        // Marking the event handled keeps UpdateAvailable saved as true, but no retrieval happens
        // even though the answer would be Yes.
        engine.UpdateCheckCompleted += (s, e) => e.Handled = true;

        engine.Run("UpdateCheckHost");

        Assert.True(new Settings().UpdateAvailable);
        Assert.Equal(0, engine.Retrievals);
    }

    [Theory]
    [InlineData("RemindInOneMonth", 30)]
    [InlineData(null, 14)]   // closed without an answer
    public void RealDialog_AnswerOrClose(string button, int remindDays)
    {
        var engine = Start(DateTime.UtcNow, TimeSpan.FromDays(7));
        engine.Updates = true;
        // This Windows Forms timer ticks from the message loop that runs while the dialog is open.
        // Each tick looks for the dialog in OpenForms, then stops the timer and clicks the named
        // button or closes the dialog.
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            var dialog = Application.OpenForms.OfType<UpdateAvailableDialog>().FirstOrDefault();
            if (dialog == null)
                return;
            timer.Stop();
            if (button == null)
                dialog.Close();
            else
                ((Button)dialog.Controls.Find(button, true).Single()).PerformClick();
        };
        timer.Start();

        engine.Run("UpdateCheckHost");

        // Closing the dialog stores 14 days, the same as the two-week answer.
        Assert.Equal(TimeSpan.FromDays(remindDays), new Settings().RemindTimeout);
    }
}
