/*
 * Tests the alarm flow against the registry and the recorded schedule. Each test starts from a
 * cleared registry, sets the alarm time with Program.SetAlarm, and then checks SettingManager or
 * the WakeUp.exe run time read back from CeRunAppAtTime.txt. Runs are expected 20 seconds before
 * the alarm and are compared as yyyy-MM-dd HH:mm:ss text. Screens come from a WMForm started as
 * Main does, and their non-public handlers are called through reflection. Sound is checked through
 * the fmodce.txt record in the program folder. The tests run one at a time because they share
 * static settings and files.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using TouchAlarm.Forms;
using Xunit;

namespace TouchAlarm.Tests
{
    public class AlarmTests
    {
        public AlarmTests()
        {
            // SettingManager and LicensManager are static, so without this step alarms and the
            // trial state left by an earlier test would carry over.
            Program.ClearRegistry();
        }

        // What the rolls set is stored on the alarm in the registry and scheduled through WakeUp.exe.
        [Fact]
        public void TimeFromTheRollsIsStoredAndScheduled()
        {
            DateTime past = DateTime.Now.AddMinutes(-1);
            DateTime alarm = Program.SetAlarm(past);
            // Reloading the settings right after scheduling proves the hour and minute were
            // written to the registry and not only held in memory.
            AlarmManager.SetWakeUpTime();
            SettingManager.LoadSettings();
            Assert.Equal(past.Hour, SettingManager.Hour);
            Assert.Equal(past.Minute, SettingManager.Minute);
            // A time already passed today rings tomorrow, so one day is added. Just after midnight
            // the case flips: at 00:00:30 past is 23:59 yesterday, its time of day today lies
            // ahead, and no day is added.
            DateTime next = alarm.AddDays(past.Date < DateTime.Today ? 0 : 1);
            // For example, an alarm at 07:00 must put WakeUp.exe at 06:59:40.
            Assert.Equal(Program.At(next.AddSeconds(-20)), Program.ScheduledRun("WakeUp.exe"));
        }

        // Repeat days move the alarm to the next chosen day; a disabled or never-repeating alarm has no time.
        [Fact]
        public void NextAlarmFollowsRepeatDaysAndSkipsDisabledAlarms()
        {
            DateTime soon = DateTime.Now.AddMinutes(2);
            // soon is two minutes ahead; if that crosses midnight, the next ringing is tomorrow,
            // so a day is added to the time SetAlarm returns for today.
            DateTime today = Program.SetAlarm(soon).AddDays(soon.Date > DateTime.Today ? 1 : 0);
            Assert.Equal(today, SettingManager.CurrentAlarm.GetTimeForAlarm());
            DayOfWeek inTwoDays = today.AddDays(2).DayOfWeek;
            // With every day unticked and no single day ticked, the alarm never repeats, so it has
            // no next time and gives MaxValue.
            SettingManager.Always = false;
            Assert.Equal(DateTime.MaxValue, SettingManager.CurrentAlarm.GetTimeForAlarm());
            // Sets the static bool property named after that weekday (for example Friday), ticking
            // only that day; today is not ticked, so the next ringing moves two days ahead.
            typeof(SettingManager).GetProperty(inTwoDays.ToString()).SetValue(null, true);
            Assert.Equal(today.AddDays(2), SettingManager.CurrentAlarm.GetTimeForAlarm());

            // The added alarm becomes current, so the following SetAlarm sets its time and leaves
            // the main alarm on its two-day repeat.
            SettingManager.AddAlarm();
            Program.SetAlarm(soon);
            AlarmManager.SetWakeUpTime();
            // Both alarms are enabled and the added one rings first, so the schedule follows it.
            Assert.Equal(Program.At(today.AddSeconds(-20)), Program.ScheduledRun("WakeUp.exe"));
            SettingManager.Enabled = false;
            Assert.Equal(DateTime.MaxValue, SettingManager.CurrentAlarm.GetTimeForAlarm());
            // Once the added alarm is off, rescheduling falls back to the main alarm two days
            // ahead.
            AlarmManager.SetWakeUpTime();
            Assert.Equal(Program.At(today.AddDays(2).AddSeconds(-20)), Program.ScheduledRun("WakeUp.exe"));
        }

        // A deleted alarm leaves the registry and the schedule; the main alarm cannot be deleted.
        [Fact]
        public void DeletingAnAlarmRemovesItAndItsWakeUp()
        {
            // With the main alarm off, only the added alarm can drive the schedule.
            SettingManager.Enabled = false;
            SettingManager.AddAlarm();
            AlarmManager.SetWakeUpTime();
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(@"Software\JalnoVex\Touch Alarm\Alarms\001"));
            // Only the year is compared, since the added alarm's time is not set here.
            Assert.StartsWith(Program.At(DateTime.Now).Substring(0, 4), Program.ScheduledRun("WakeUp.exe"));
            SettingManager.DelCurrentAlarm();
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\JalnoVex\Touch Alarm\Alarms\001"));
            Assert.True(SettingManager.CurrentAlarm.IsMain);
            // DateTime.MaxValue formats as 9999-12-31, which is how the schedule records that no
            // alarm is due.
            Assert.StartsWith("9999-12-31", Program.ScheduledRun("WakeUp.exe"));
            // The current alarm is now the main one, so this second delete must leave the list
            // with its single entry.
            SettingManager.DelCurrentAlarm();
            Assert.Single(SettingManager.AlarmList);
        }

        // Sliding on the ringing screen stops the sound and schedules the alarm for the next day.
        [Fact]
        public void SlidingStopsTheRingingAlarmUntilTomorrow()
        {
            // Setting the alarm to the current minute makes it due at once.
            DateTime alarm = Program.SetAlarm(DateTime.Now);
            using (WMForm form = Program.Start())
            {
                Assert.True(AlarmManager.ItIsTimeForAlarm());
                AlarmManager.StartAlarm();
                AlarmManager.UpdateAlarm();
                Assert.Contains("state: playing", File.ReadAllText(Path.Combine(Program.Folder, "fmodce.txt")));
                WakeUpForm wakeUp = new WakeUpForm(Program.Canvas(form));
                // The handler is called with a null sender, standing in for the slide gesture.
                Program.Call(wakeUp, "Exit", (object)null);
                Assert.Contains("state: stopped", File.ReadAllText(Path.Combine(Program.Folder, "fmodce.txt")));
                // Stopping the alarm reschedules it for the same time on the next day.
                Assert.Equal(Program.At(alarm.AddDays(1).AddSeconds(-20)), Program.ScheduledRun("WakeUp.exe"));
            }
        }

        // The ringing alarm's distance follows a snooze made after it was read; an alarm that is off is never due.
        [Fact]
        public void AlarmDistanceFollowsSnoozeAndIsNeverDueWhenOff()
        {
            Program.SetAlarm(DateTime.Now.AddMinutes(-1));
            Alarm alarm = SettingManager.CurrentAlarm;
            // NearestDifrent is in seconds. An alarm set one minute back, truncated to the minute,
            // lies 60 to 120 seconds in the past; at 10:00:45 an alarm at 09:59 gives -105.
            Assert.InRange(alarm.NearestDifrent, -120, -60);
            AlarmManager.SetSnooze(5);
            // The same Alarm object, read before the snooze, now reports the snoozed distance, so
            // the value is worked out on each read.
            Assert.InRange(alarm.NearestDifrent, 240, 300);
            SettingManager.Enabled = false;
            // An alarm that is off is never due, so its distance stays positive.
            Assert.True(alarm.NearestDifrent > 0);
        }

        // A roll flicked and lifted while moving coasts on; one held still before it is lifted stops where it is.
        [Fact]
        public void RollCoastsOnlyWhenLiftedWhileMoving()
        {
            using (WMForm form = Program.Start())
            {
                object roll = Program.Field(typeof(MainForm), "rollHour").GetValue(Program.Screen);
                // Calls the roll's public mouse handlers directly with a left-button event at x 10
                // and the given y.
                Action<string, int> touch = (handler, y) => roll.GetType().GetMethod(handler).Invoke(roll, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 10, y, 0) });
                // With a rest of 0, the finger is lifted while the roll is still moving; with 300
                // ms, it is held still before being lifted.
                foreach (int rest in new[] { 0, 300 })
                {
                    touch("MouseDown", 200);
                    // The pause gives the 120-pixel move a finite speed between press and move.
                    System.Threading.Thread.Sleep(60);
                    touch("MouseMove", 80);
                    System.Threading.Thread.Sleep(rest);
                    touch("MouseUp", 80);
                    // Only the lift without a rest may leave a nonzero _inertion.
                    Assert.Equal(rest == 0, (double)Program.Field(roll.GetType(), "_inertion").GetValue(roll) != 0);
                }
            }
        }

        // Snoozing moves the alarm by the chosen minutes from its time.
        [Fact]
        public void SnoozeMovesTheAlarmByTheChosenMinutes()
        {
            DateTime alarm = Program.SetAlarm(DateTime.Now);
            using (WMForm form = Program.Start())
            {
                SnoozeForm snooze = new SnoozeForm(Program.Canvas(form));
                // The time field maps each choice key to its minutes; the key whose value is 10 is
                // passed as the sender, as a tap on that choice would pass it.
                foreach (System.Collections.DictionaryEntry choice in (System.Collections.IDictionary)Program.Field(typeof(SnoozeForm), "time").GetValue(snooze))
                    if ((int)choice.Value == 10)
                        Program.Call(snooze, "Snooze", choice.Key);
                Assert.Equal(10, SettingManager.CurrentAlarm.SnoozeTime);
                // The snooze counts from the alarm time, which here is the current minute, and the
                // 20-second lead still applies.
                Assert.Equal(Program.At(alarm.AddMinutes(10).AddSeconds(-20)), Program.ScheduledRun("WakeUp.exe"));
            }
        }

        // A built-in sound plays as a preview and is stored on the alarm; the own-sound browser stays locked after the trial.
        [Fact]
        public void SoundIsPreviewedAndStoredAndOwnSoundsLockedAfterTheTrial()
        {
            string player = Path.Combine(Program.Folder, "fmodce.txt");
            using (WMForm form = Program.Start())
            {
                SlideController.SlideTo(FormType.SoundListForm, Direction.Right);
                DrivingCanvas sounds = Program.Screen;
                object list = Program.Field(typeof(SoundListForm), "selSoundList").GetValue(sounds);
                // Index 0 of the built-in sound list is expected to be Antelope.
                list.GetType().GetProperty("SelectIndex").SetValue(list, 0);
                // The first call stores the sound and plays it once as a preview, which is why the
                // record shows loop: no.
                Program.Call(sounds, "ChangeSelectSound", (object)null);
                Assert.Equal("Antelope", SettingManager.CurrentAlarm.Sound);
                Assert.Contains("state: playing", File.ReadAllText(player));
                Assert.Contains("Antelope.mp3\nloop: no", File.ReadAllText(player));
                // Calling again on the same selection toggles the preview off.
                Program.Call(sounds, "ChangeSelectSound", (object)null);
                Assert.Contains("state: stopped", File.ReadAllText(player));
                // Backdates the start of the trial by eight days so that the locked features show
                // the nag screen.
                Program.EndTrial();
                Program.Call(sounds, "GoToExplorer", (object)null);
                Assert.IsType<NagScreenForm>(Program.Screen);
            }
        }

        // The list shows each alarm on or off; adding one makes it current, choosing one returns to it; adding is locked after the trial.
        [Fact]
        public void AlarmListAddsShowsAndSelectsAlarms()
        {
            using (WMForm form = Program.Start())
            {
                SlideController.SlideTo(FormType.AlarmsForm, Direction.Up);
                // Adding from the list returns to the main screen with the new alarm current at
                // index 1.
                Program.Call(Program.Screen, "AddAlarm", (object)null);
                Assert.IsType<MainForm>(Program.Screen);
                Assert.Equal(2, SettingManager.AlarmList.Count);
                Assert.Same(SettingManager.AlarmList[1], SettingManager.CurrentAlarm);
                SettingManager.Enabled = false;
                SlideController.SlideTo(FormType.AlarmsForm, Direction.Up);
                DrivingCanvas alarms = Program.Screen;
                object list = Program.Field(typeof(AlarmsForm), "alarmList").GetValue(alarms);
                var items = (System.Collections.IList)Program.Field(list.GetType(), "_items").GetValue(list);
                // The icon type follows each alarm's Enabled state: the main alarm is on and the
                // added one was just switched off.
                Assert.Equal("ActiveAlarm", Program.Field(items[0].GetType(), "_iconType").GetValue(items[0]).ToString());
                Assert.Equal("PassiveAlarm", Program.Field(items[1].GetType(), "_iconType").GetValue(items[1]).ToString());
                // The chosen item is passed as the sender, which makes that alarm current again.
                Program.Call(alarms, "Back", items[0]);
                Assert.IsType<MainForm>(Program.Screen);
                Assert.True(SettingManager.CurrentAlarm.IsMain);
                Program.EndTrial();
                SlideController.SlideTo(FormType.AlarmsForm, Direction.Up);
                // After the trial, adding opens the nag screen and the list keeps its two alarms.
                Program.Call(Program.Screen, "AddAlarm", (object)null);
                Assert.IsType<NagScreenForm>(Program.Screen);
                Assert.Equal(2, SettingManager.AlarmList.Count);
            }
        }

        // Unticking "every day" leaves the alarm never repeating (no wake-up); ticking one day schedules it on that day.
        [Fact]
        public void RepeatScreenStoresTheDaysAndReschedules()
        {
            DateTime soon = DateTime.Now.AddMinutes(2);
            // Two days after the next ringing; if soon has crossed midnight, the next ringing is
            // already tomorrow, so three days are added to the time returned for today.
            DateTime inTwoDays = Program.SetAlarm(soon).AddDays(soon.Date > DateTime.Today ? 3 : 2);
            using (WMForm form = Program.Start())
            {
                SlideController.SlideTo(FormType.RepeatForm, Direction.Right);
                DrivingCanvas week = Program.Screen;
                object always = Program.Field(typeof(WeekForm), "chAlways").GetValue(week);
                always.GetType().GetProperty("Checked").SetValue(always, false);
                // The checkbox is unticked first and then passed as the sender, as its change
                // event would pass it.
                Program.Call(week, "changeAlways", always);
                Assert.True(SettingManager.Never);
                Assert.StartsWith("9999-12-31", Program.ScheduledRun("WakeUp.exe"));
                // The field name joins ch with the weekday name, for example chFriday.
                object day = Program.Field(typeof(WeekForm), "ch" + inTwoDays.DayOfWeek).GetValue(week);
                day.GetType().GetProperty("Checked").SetValue(day, true);
                Program.Call(week, "changeDay", day);
                Assert.Equal(Program.At(inTwoDays.AddSeconds(-20)), Program.ScheduledRun("WakeUp.exe"));
            }
        }

        // The uninstall screen offers the other-reason button; closing it cancels both scheduled runs and sets the skin back to Default.
        [Fact]
        public void UninstallCancelsTheScheduledRuns()
        {
            // With an internet connection allowed, starting the program also schedules
            // Synchronizer.exe, which is checked below.
            SettingManager.InternetConnection = true;
            using (WMForm form = Program.Start())
            {
                Assert.NotNull(Program.ScheduledRun("WakeUp.exe"));
                Assert.NotNull(Program.ScheduledRun("Synchronizer.exe"));
                // A skin other than Default is set so that the reset on closing can be seen.
                SettingManager.Skin = "Other";
                UninstallForm uninstall = new UninstallForm(Program.Canvas(form));
                object menu = Program.Field(typeof(UninstallForm), "menu").GetValue(uninstall);
                Assert.True(((System.Collections.IList)Program.Field(menu.GetType(), "_items").GetValue(menu)).Contains(Program.Field(typeof(UninstallForm), "btnOther").GetValue(uninstall)));
                Program.Call(uninstall, "CloseApplication", (object)null);
                Assert.Null(Program.ScheduledRun("WakeUp.exe"));
                Assert.Null(Program.ScheduledRun("Synchronizer.exe"));
                Assert.Equal("Default", SettingManager.Skin);
            }
        }
    }
}
