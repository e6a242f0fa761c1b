using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace TouchAlarm
{
	public partial class SoundManager
	{
		#region PInvoke
#if VERSION_1_8
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int waveOutGetVolume(IntPtr hwo, out uint dwVolume);
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		public static extern int PlaySound(string szSound, IntPtr hModule, int flags);
		[System.Runtime.InteropServices.DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
		private static extern int PlaySoundBytes(byte[] szSound, IntPtr hMod, int flags);
#endif
		#endregion

		#region Variables
		private const int SND_ASYNC = 0x00000001;
		private const int SND_FILENAME = 0x00020000;
		#endregion

		#region Property
		#endregion
     
        #region Methodes
#if VERSION_1_8
		public static void SetMaxVolume()
		{
			prevLeavel = Volume;
			Volume = UInt32.MaxValue;
		}
		public static void RestoreVolume()
		{
			Volume = prevLeavel;
		}
		public static void Beep()
		{
			PlayStdAPI(SystemManager.GetProgrammPath() + "\\sound\\sound.wav");
		}
		private static void PlayStdAPI(string fileName)
		{
			try
			{
				PlaySound(fileName, IntPtr.Zero, SND_FILENAME | SND_ASYNC);
			}
			catch (Exception)
			{
				
			}
		}
		public static bool PlayFile(string fileName)
		{
			return PlayFile(fileName, false);
		}
		public static bool PlayFile(string fileName, bool loop)
		{
			return PlayFile(fileName, loop, 255);
		}
		public static bool PlayFile(string fileName, bool loop, int volume)
		{
			StopPlayFile();
			FMODCEPlayer.FSOUND_Init(mixrate, 1, 0);
			IntPtr fileNameStream = FMODCEPlayer.FMOD_getStream(fileName);
			soundHandle = FMODCEPlayer.FSOUND_Stream_Open(fileNameStream, 
				(loop ? FSound.FSOUND_LOOP_NORMAL : FSound.FSOUND_LOOP_OFF) | 
				FSound.FSOUND_NORMAL | 
				FSound.FSOUND_16BITS |
				FSound.FSOUND_UNICODE |
				FSound.FSOUND_NONBLOCKING, 0, 0);
			if (soundHandle.ToInt32() == 0)
			{
				fileNameStream = FMODCEPlayer.FMOD_getStream(fileName.Substring(1));
				soundHandle = FMODCEPlayer.FSOUND_Stream_Open(fileNameStream,
				(loop ? FSound.FSOUND_LOOP_NORMAL : FSound.FSOUND_LOOP_OFF) |
				FSound.FSOUND_NORMAL |
				FSound.FSOUND_16BITS |
				FSound.FSOUND_UNICODE |
				FSound.FSOUND_NONBLOCKING, 0, 0);
			}		
			if (soundHandle.ToInt32() == 0)
			{
				Loger.writeToLog("File not play:" + fileName);
				Loger.writeToLog("Error:" + FMODCEPlayer.FSOUND_GetError().ToString());
				return false;
			}
			if (loop)
				FMODCEPlayer.FSOUND_Stream_SetLoopCount(soundHandle, -1);
			FMODCEPlayer.FSOUND_Stream_SetBufferSize(bufer);
			FMODCEPlayer.FSOUND_Sample_SetDefaults(soundHandle, mixrate, volume, -1, -1);
			FMODCEPlayer.FSOUND_Stream_Play(0, soundHandle);
			FMODCEPlayer.FSOUND_SetVolumeAbsolute(0, volume);			
			return true;
		}
		private static void SoundIsComplite()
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
		public static string GetSoundByName(string name)
		{
			if (File.Exists(name))
				return name;
			if (SoundList.Contains(name) && (SettingManager.Sound != "Bell"))
				return SettingManager.InstallDir + "\\Sound\\" + name + ".mp3";
			else
			{
				SettingManager.Sound = "Bell";
				return SystemManager.GetProgrammPath() + "\\Sound\\Bell.mp3";
			}			
		}
#endif
		#endregion
	}
}
