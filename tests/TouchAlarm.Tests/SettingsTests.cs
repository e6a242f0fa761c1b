using System;
using System.IO;
using Microsoft.Win32;
using TouchAlarm.Forms;
using Xunit;

namespace TouchAlarm.Tests
{
    public class SettingsTests
    {
        public SettingsTests()
        {
            Program.ClearRegistry();
        }

        // A chosen language is kept; its texts are shown, English fills the keys it lacks, unknown keys show as they are.
        // A blank line before the first entry is skipped, that entry may go on over lines, and a repeated key keeps its last text.
        [Fact]
        public void LanguageTextsFallBackToEnglish()
        {
            string file = Path.Combine(Program.Folder, "Lang", "Test.txt");
            File.WriteAllText(file, "\nslideToStop\tZum Beenden\nschieben\nAlarm\tAlarm\nAlarm\tWecker\n");
            try
            {
                SettingManager.Language = "Test";
                SettingManager.LoadSettings();
                l10n.Init();
                Assert.Contains("Test", l10n.GetLanguageList());
                Assert.Equal("Wecker", l10n.GetString("Alarm"));
                Assert.Equal("Zum Beenden\nschieben", l10n.GetString("slideToStop"));
                Assert.Equal("Every day", l10n.GetString("Always"));
                Assert.Equal("noSuchKey", l10n.GetString("noSuchKey"));
            }
            finally
            {
                File.Delete(file);
                SettingManager.Language = "English";
                l10n.Init();
            }
        }

        // With the header at the bottom, its title and clock lie inside the header strip.
        // A registered skin can be chosen, even one whose file ends on an empty value; one that is no longer registered falls back to Default.
        [Fact]
        public void SkinSwitchesAndFallsBackToDefault()
        {
            SkinManager.Init();
            SettingManager.DownHeader = true;
            SkinManager.Init();
            Assert.InRange(SkinManager.Parametrs[ControlsType.HeaderName].Location.Y, 0, SkinManager.Parametrs[ControlsType.Header].Location.Height);
            Assert.InRange(SkinManager.Parametrs[ControlsType.HeaderClock].Location.Y, 0, SkinManager.Parametrs[ControlsType.Header].Location.Height);
            SettingManager.DownHeader = false;
            string standard = SkinManager.GetSkinPath();
            Registry.CurrentUser.CreateSubKey(@"Software\JalnoVex\Touch Alarm\Skin").SetValue("Second", standard + "2");
            SkinManager.Init();
            SettingManager.Skin = "Second";
            Assert.Equal(standard + "2", SkinManager.GetSkinPath());
            Assert.Equal((standard + @"\Clock\1.png").Replace('\\', '/'), SkinManager.GetClockNumberPath(1).Replace('\\', '/'));
            string broken = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(broken);
            string xml = File.ReadAllText(Path.Combine(standard, "skin.xml").Replace('\\', '/'));
            File.WriteAllText(Path.Combine(broken, "skin.xml"), xml.Substring(0, xml.LastIndexOf("<Color>")) + "<Font><name/></Font></ControlDescription></Skin>");
            Registry.CurrentUser.CreateSubKey(@"Software\JalnoVex\Touch Alarm\Skin").SetValue("Broken", broken);
            SettingManager.Skin = "Broken";
            Assert.True(System.Threading.Tasks.Task.Run(() => SkinManager.Init()).Wait(10000));
            Assert.True(SkinManager.Parametrs.ContainsKey(ControlsType.BtnDig_c));
            SettingManager.Skin = "Removed";
            Assert.Equal(standard, SkinManager.GetSkinPath());
            Assert.Equal("Default", SettingManager.Skin);
        }

        // The snooze length chosen in the program settings is what the quick snooze on the ringing screen uses.
        [Fact]
        public void QuickSnoozeUsesTheSnoozeLengthSetting()
        {
            SettingManager.SnoozeTime = 30;
            DateTime alarm = Program.SetAlarm(DateTime.Now);
            using (WMForm form = Program.Start())
            {
                Assert.Equal(30, SettingManager.SnoozeTime);
                Program.Call(new WakeUpForm(Program.Canvas(form)), "QuickSnooze", (object)null);
                Assert.Equal(Program.At(alarm.AddMinutes(30).AddSeconds(-20)), Program.ScheduledRun("WakeUp.exe"));
            }
        }
    }
}
