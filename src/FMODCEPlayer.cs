/*
 * Declares P/Invoke entry points into the native FMOD library (FSOUND API) for streams, samples,
 * channels and setup. It also adds helpers that turn a file name into a native byte-buffer address
 * for use as stream data. Stream functions take the IntPtr stream handle, while channel functions
 * take the int channel number.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TouchAlarm
{
	/// <summary>
	/// The managed wrapper class that plays the sounds.
	/// </summary>
	class FMODCEPlayer
	{
		/// <summary>
		/// The native char pointer belongs to the library; read it with Marshal.PtrToStringAnsi.
		/// </summary>
		[DllImport("fmodce.dll")] 
		unsafe public static extern IntPtr FSOUND_GetDriverName(int id);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_SetMixer(int mixer);

		//
		// Low Level Sample control functions
		//
		
		[DllImport("fmodce.dll")] 
		unsafe public static extern uint FSOUND_Sample_GetMode(IntPtr stream);
		[DllImport("fmodce.dll")] 
		unsafe public static extern uint FSOUND_Stream_GetMode(IntPtr stream);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Sample_SetMode(IntPtr stream, uint mode);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Stream_SetMode(IntPtr stream, uint mode);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Stream_SetLoopCount(IntPtr stream, int count);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_SetLoopMode(int channel, uint loopmode);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Stream_SetLoopPoints(IntPtr stream, uint loopstart, uint loopend);
		[DllImport("fmodce.dll")] 
		unsafe public static extern void FSOUND_Sample_Free(IntPtr sptr);
		[DllImport("fmodce.dll")]
		unsafe public static extern bool FSOUND_Stream_Close(IntPtr stream);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Sample_SetDefaults(IntPtr sptr, int deffreq, int defvol, int defpan, int defpri);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Sample_Lock(IntPtr sptr, int offset, int length, IntPtr ptr1, IntPtr ptr2, IntPtr len1, IntPtr len2);


		[DllImport("fmodce.dll")] 
		unsafe public static extern IntPtr FSOUND_Stream_GetSample(IntPtr fstream);
		/// <summary>
		/// This attribute applies to FSOUND_Stream_SetBufferSize after the comment lines; those
		/// comments do not change the binding.
		/// </summary>
		[DllImport("fmodce.dll")] 
	
		//
		// Main initialization / closedown functions
		//
		unsafe public static extern bool FSOUND_Stream_SetBufferSize(int ms);
		/// <summary>
		/// Sets the mix rate, the number of software channels and the init flags for the library.
		/// </summary>
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Init(int mixrate, int maxsoftwarechannels, int flags);

		//
		// Runtime control functions
		//

		[DllImport("fmodce.dll")] 
		unsafe public static extern int FSOUND_Stream_GetLength(IntPtr fstream);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_SetPaused(int channel, bool paused);
		[DllImport("fmodce.dll")] 
		unsafe public static extern int FSOUND_Stream_GetLengthMs(IntPtr fstream);
		[DllImport("fmodce.dll")] 
		unsafe public static extern uint FSOUND_Stream_GetPosition(IntPtr fstream);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_SetVolume(int channel, int vol);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_SetVolumeAbsolute(int channel, int vol);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Stream_SetTime(IntPtr stream, int ms);
		
		//
		// Sound creation and playback functions
		//
		[DllImport("fmodce.dll")] 
		unsafe public static extern IntPtr FSOUND_Stream_Open(IntPtr data, int mode, int offset, int length);
		/// <summary>
		/// Returns the channel number that the int-channel calls such as SetPaused, SetVolume and
		/// StopSound then take.
		/// </summary>
		[DllImport("fmodce.dll")] 
		unsafe public static extern int FSOUND_Stream_Play(int channel, IntPtr fstream);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Stream_SetPosition(IntPtr fstream, uint position);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Stream_Stop(IntPtr fstream);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_SetBufferSize(int buferSize);
		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_StopSound(int channel);

		/// <summary>
		/// Returns the error code recorded by the library for the last failing call.
		/// </summary>
		[DllImport("fmodce.dll")] 
		unsafe public static extern int FSOUND_GetError();

		[DllImport("fmodce.dll")] 
		unsafe public static extern bool FSOUND_Close();

		/// <summary>
		/// The callback is passed as a raw function pointer, along with an opaque user-data
		/// pointer.
		/// </summary>
		[DllImport("fmodce.dll")]
		public static extern bool FSOUND_Stream_SetEndCallback(
			IntPtr fstream, IntPtr callBack, IntPtr userData);
	
		/// <summary>
		/// Lowercases the name, appends a NUL, encodes it with Encoding.Default and pins the bytes.
		/// For example, "Ring.WAV" becomes the 9 bytes of "ring.wav\0". The handle is not freed, so
		/// the buffer stays pinned and the address stays fixed.
		/// </summary>
		public static IntPtr FMOD_getStream( string filename )
		{
			byte[] buff = Encoding.Default.GetBytes( ( filename.ToLower() + (char)0 ) );
			
			GCHandle gch = GCHandle.Alloc( buff, GCHandleType.Pinned );
			// On a runtime with major version 1, the address returned is 4 bytes past
			// AddrOfPinnedObject; otherwise it is returned as is.
			if( Environment.Version.Major == 1 ) // FrameWork 1 maxved this shit ahead by 4 bytes
				return new IntPtr(( gch.AddrOfPinnedObject().ToInt32()+4 ));
			else
				return gch.AddrOfPinnedObject();

		}

		/// <summary>
		/// Uses the same address logic, NUL terminator and lasting pin, but without lowercasing.
		/// </summary>
		public static IntPtr FMOD_getStream_old( string filename )
		{
			byte[] buff = Encoding.Default.GetBytes(filename + '\0');

			GCHandle gch = GCHandle.Alloc( buff, GCHandleType.Pinned );
			IntPtr addressOfStream;

			if( Environment.Version.Major == 1 ) // FrameWork 1 maxved this shit ahead by 4 bytes
				addressOfStream = new IntPtr(( gch.AddrOfPinnedObject().ToInt32()+4 ));
			else
				addressOfStream =gch.AddrOfPinnedObject();

			return addressOfStream;
		}
	}
}
