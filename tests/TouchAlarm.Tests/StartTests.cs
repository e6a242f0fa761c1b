/*
 * Starts the app with Program.Start, after the registry is cleared before each test, and checks
 * which form Program.Screen shows and which runs are scheduled. Settings written before a start
 * act as state left by earlier runs. Each start is disposed before the next, so repeated starts in
 * one test act as restarts on the same day.
 */
using System;
using TouchAlarm.Forms;
using Xunit;

namespace TouchAlarm.Tests
{
    public class StartTests
    {
        public StartTests()
        {
            // xUnit builds a new instance for each test, so every test begins with empty settings.
            Program.ClearRegistry();
        }

        [Fact]
        public void MainOpensTheMainScreenAndSchedulesTheAlarm()
        {
            using (Program.Start())
            {
                Assert.IsType<MainForm>(Program.Screen);
                Assert.Equal("Alarm", l10n.GetString("Alarm"));
                // The wake-up program should run 20 seconds before the current alarm, so an alarm
                // at 07:00:00 gives a run at 06:59:40.
                Assert.Equal(Program.At(SettingManager.CurrentAlarm.GetTimeForAlarm().AddSeconds(-20)), Program.ScheduledRun("WakeUp.exe"));
            }
        }

        [Fact]
        public void StartPageAndInternetUseAreKeptForTheNextStart()
        {
            SettingManager.AlarmsStartPage = true;
            SettingManager.InternetConnection = true;
            // Only the day of the month is stored, and yesterday's day marks today's upload as not
            // yet done.
            SettingManager.DateOfLastUpload = DateTime.Now.AddDays(-1).Day;
            DateTime before = DateTime.Now.AddMinutes(30);
            using (Program.Start())
            {
                Assert.IsType<AlarmsForm>(Program.Screen);
                string run = Program.ScheduledRun("Synchronizer.exe");
                // before is read ahead of Start and widened by one second, so the run must land
                // within about 30 minutes of the start.
                Assert.True(string.CompareOrdinal(run, Program.At(before.AddSeconds(-1))) >= 0
                    && string.CompareOrdinal(run, Program.At(DateTime.Now.AddMinutes(30))) <= 0, run);
            }
        }

        // A newer version on the site opens the update notice once a day; an older or equal one never.
        [Fact]
        public void UpdateNoticeOnlyForANewerVersionOnceADay()
        {
            SettingManager.DateOfUpdate = DateTime.Now.AddDays(-1).Day;
            foreach (string older in new[] { "1.9.1.1", "1.8.9.9 Beta", SettingManager.Version })
            {
                SettingManager.VersionOnSite = older;
                using (Program.Start())
                    Assert.IsType<MainForm>(Program.Screen);
            }
            SettingManager.VersionOnSite = "1.10.0.0";
            using (Program.Start())
                Assert.IsType<UpdateForm>(Program.Screen);
            // A second start on the same day must not show the notice again.
            using (Program.Start())
                Assert.IsType<MainForm>(Program.Screen);
        }

        // Once the trial is over an unregistered copy shows the nag screen once a day, seven times at most.
        [Fact]
        public void NagScreenAfterTheTrialAtMostOnceADaySevenTimes()
        {
            using (Program.Start())
                Assert.IsType<MainForm>(Program.Screen);
            Program.EndTrial();
            using (Program.Start())
                Assert.IsType<NagScreenForm>(Program.Screen);
            Assert.Equal(1, SettingManager.CountOfNotify);
            Assert.True(LicensManager.IsLock);
            using (Program.Start())
                Assert.IsType<MainForm>(Program.Screen);
            SettingManager.DateOfLastRegistrate = DateTime.Now.AddDays(-1).Day;
            // Seven earlier notices reach the limit, so even a new day shows no nag screen.
            SettingManager.CountOfNotify = 7;
            using (Program.Start())
                Assert.IsType<MainForm>(Program.Screen);
        }
    }
}
