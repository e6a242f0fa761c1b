/*
 * Controls audio: the system wave volume through coredll, short system sounds through PlaySound,
 * and music or alarm files through the FMOD player. PlayFile always stops and closes any earlier
 * stream and initializes the player again, so only one stream plays at a time and its handle is
 * kept in a static field. SetMaxVolume saves the current level for RestoreVolume. GetSoundByName
 * turns a saved sound setting into a file path from the built-in list.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;


namespace TouchAlarm
{
    public partial class SoundManager
    {
        #region Управление системным звуком
        /// <summary>
        /// Level saved by SetMaxVolume; RestoreVolume writes it back, so the two calls are meant to
        /// be paired.
        /// </summary>
        static uint prevLeavel = 0;

        [DllImport("coredll.dll")]
        static extern int waveOutGetVolume(IntPtr hwo, out uint dwVolume);

        [DllImport("coredll.dll")]
        static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);

        public static uint Volume
        {
            get
            {
                uint ret;
                // A zero handle addresses the default wave device; the return code is not checked,
                // so a failed read returns whatever ret holds.
                waveOutGetVolume(IntPtr.Zero, out ret);
                return ret;
            }
            set
            {
                waveOutSetVolume(IntPtr.Zero, value);
            }
        }

        public static void SetMaxVolume()
        {
            prevLeavel = Volume;
            // The low and high 16-bit halves set the left and right channels, so all ones means
            // both channels at full level.
            Volume = 0xFFFFFFFF;
        }

        public static void RestoreVolume()
        {
            Volume = prevLeavel;
        }

        #endregion
        // настройки проигрывателя

        static int mixrate = 22050;
        static int bufer = 100;
        /// <summary>
        /// Handle of the current stream, shared by PlayFile and StopPlayFile.
        /// </summary>
        static IntPtr soundHandle;

        static List<string> SoundList;


        // воспроизведение файла через стандартное api
        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        public static extern int PlaySound(string szSound, IntPtr hModule, int flags);

        [DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
        static extern int PlaySoundBytes(byte[] szSound, IntPtr hMod, int flags);


        public static void Beep()
        {
            PlayStdAPI(SystemManager.GetProgrammPath() + "\\sound\\sound.wav");
        }

        private static void PlayStdAPI(string fileName)
        {
            try
            {
                // The flags make the string a file path and return at once while the sound plays;
                // exceptions from the call are ignored.
                PlaySound(fileName, IntPtr.Zero, SND_FILENAME | SND_ASYNC);
            }
            catch (Exception)
            { }
        }

        public static bool PlayFile(string fileName)
        {
            return PlayFile(fileName, false);
        }

        public static bool PlayFile(string fileName, bool loop)
        {
            // 255 is passed as the default volume for a new stream.
            return PlayFile(fileName, loop, 255);
        }

        public static bool PlayFile(string fileName, bool loop, int volume)
        {
            // Any stream already playing is stopped and the player closed before it is initialized
            // again.
            StopPlayFile();

            FMODCEPlayer.FSOUND_Init(mixrate, 1, 0);

            IntPtr ptFile = FMODCEPlayer.FMOD_getStream(fileName);
            // The mode mask differs only in its low value, 2 when looping and 1 otherwise; the
            // other flags are fixed.
            soundHandle = FMODCEPlayer.FSOUND_Stream_Open(ptFile,
                (loop ? 2 : 1) | 16 | 32 | 256 | 2097152,
                0, 0);

            if (soundHandle.ToInt32() == 0)
            {
                // Retries with the first character dropped, so "\Storage Card\a.mp3" is tried as
                // "Storage Card\a.mp3".
                ptFile = FMODCEPlayer.FMOD_getStream(fileName.Substring(1));
                soundHandle = FMODCEPlayer.FSOUND_Stream_Open(ptFile,
                    (loop ? 2 : 1) | 16 | 32 | 256 | 2097152,
                    0, 0);

            }
            if (soundHandle.ToInt32() == 0)
            {
                Loger.writeToLog("File not play:" + fileName);
                Loger.writeToLog("Error:" + FMODCEPlayer.FSOUND_GetError().ToString());
                return false;
            }

            // A loop count of -1 is passed so the stream keeps repeating.
            if (loop)
                FMODCEPlayer.FSOUND_Stream_SetLoopCount(soundHandle, -1);

            FMODCEPlayer.FSOUND_Stream_SetBufferSize(bufer);
            // Sets the stream's rate and volume before it starts playing.
            FMODCEPlayer.FSOUND_Sample_SetDefaults(soundHandle, mixrate, volume, -1, -1);

            FMODCEPlayer.FSOUND_Stream_Play(0, soundHandle);

            // Sets channel 0's volume again after playback has started, using the same level.
            FMODCEPlayer.FSOUND_SetVolumeAbsolute(0, volume);

            return true;
        }

        static void SoundIsComplite()
        {
        }

        public static void StopPlayFile()
        {
            FMODCEPlayer.FSOUND_Stream_Stop(soundHandle);
            FMODCEPlayer.FSOUND_Close();
        }

        public static List<string> GetSoundList()
        {
            return SoundList;
        }

        /// <summary>
        /// A path to an existing file is returned unchanged; a built-in name maps to an mp3 in the
        /// install folder, e.g. "Antelope" gives InstallDir\Sound\Antelope.mp3.
        /// </summary>
        public static string GetSoundByName(string name)
        {
            if (File.Exists(name)) return name;

            // While the saved sound is "Bell", every built-in name falls through to the Bell file.
            if (SoundList.Contains(name) && SettingManager.Sound != "Bell")
                return SettingManager.InstallDir + "\\Sound\\" + name + ".mp3";

            // Any other name also resets the saved setting to Bell, so later lookups use that
            // file.
            SettingManager.Sound = "Bell";
            return SystemManager.GetProgrammPath() + "\\Sound\\Bell.mp3";
        }


        /// <summary>
        /// Runs before any static member is used, so SoundList is filled before GetSoundList or
        /// GetSoundByName can read it.
        /// </summary>
        static SoundManager()
        {
            SoundList = new List<string>(new string[] { "Antelope", "EarlyRiser", "Electronic", "AirAlarm", "Bell" });
        }
    }
}
