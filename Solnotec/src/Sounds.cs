using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;


namespace Solnotec
{
	/// <summary>
	/// This class provides the ability to play windows sounds
	/// from within a .NET application.
	/// </summary>
	public class Sounds
	{
        [Flags]
		enum SND: int
		{
			SND_SYNC = 0x0000, /* play synchronously (default) */
			SND_ASYNC = 0x0001, /* play asynchronously */
			SND_NODEFAULT = 0x0002, /* silence (!default) if sound not found */
			SND_MEMORY = 0x0004, /* pszSound points to a memory file */
			SND_LOOP = 0x0008, /* loop the sound until next sndPlaySound */
			SND_NOSTOP = 0x0010, /* don't stop any currently playing sound */
			SND_NOWAIT = 0x00002000, /* don't wait if the driver is busy */
			SND_ALIAS = 0x00010000, /* name is a registry alias */
			/// <summary>
			/// This value contains the SND_ALIAS bit, so a HasFlag(SND_ALIAS) test is also true for
			/// it; SND_RESOURCE likewise contains the SND_MEMORY bit.
			/// </summary>
			SND_ALIAS_ID = 0x00110000, /* alias is a predefined ID*/
			SND_FILENAME = 0x00020000, /* name is file name */
			SND_RESOURCE = 0x00040004, /* name is resource name or atom */
			SND_PURGE = 0x0040, /* purge non-static events for task */
			SND_APPLICATION = 0x0080, /* look for application-specific association */
		} 

		/// <summary>
		/// The <c>PlaySound</c> Windows API call.
		/// </summary>
		/// <param name="ptr">A pointer to a block of memory in the temporary buffer</param>
		/// <param name="falgs">See SoundFlags remarks.</param>
		[DllImport("winmm.dll", CharSet = CharSet.Auto)]
		private static extern bool PlaySound(
			IntPtr ptr,
			int hmod,
			[MarshalAs(UnmanagedType.I4)] SND falgs);

		/// <summary>
		/// The <c>PlaySound</c> Windows API call.
		/// </summary>
		/// <param name="pszSound">See PlaySound documentation.</param>
		/// <param name="hmod">See PlaySound documentation.</param>
		/// <param name="falgs">See SoundFlags remarks.</param>
		[DllImport("winmm.dll", CharSet = CharSet.Auto)]
		private static extern bool PlaySound(
			string pszSound,
			int hmod,
			[MarshalAs(UnmanagedType.I4)] SND falgs);

		/// <summary>
		/// Creates a stream given a sound file name.
		/// </summary>
		private static Stream GetSoundStream(string soundFileName) 
		{
			// The resource name is this prefix plus the file name, so "beep.wav" becomes
			// "Solnotec.Sounds.beep.wav"; it must match the embedded manifest name exactly, case
			// included.
			string soundPath = directoryName + "." + soundFileName;
			return Assembly.GetExecutingAssembly().GetManifestResourceStream(soundPath);
		}

		/// <summary>
		/// Plays a wav sound from an embedded resource.
		/// Plays if App.Preferences.SoundsEnabled is true.
		/// </summary>
		public static void PlaySound(string soundFileName) 
		{
			PlaySound(soundFileName, false);
		}

		/// <summary>
		/// Plays a wav sound from an embedded resource.
		/// When overridePreferences is <c>true</c> the array is sounded regardless
		/// of the value of App.Preferences.SoundsEnabled
		/// </summary>
		public static void PlaySound(string soundFileName, bool overridePreferences) 
		{
			// The preference is checked before the resource is opened, so a disabled sound costs
			// no read.
			if ( overridePreferences || App.Preferences.SoundsEnabled )
			{
				// GetManifestResourceStream returns null when no resource has that name, so an
				// unknown file name fails with a NullReferenceException at the Length read below.
				Stream soundStream = GetSoundStream(soundFileName);

				// Convert to a byte array that can be pinned
				// by the runtime so that the unmanaged 
				// code can access it using the C-style pointer.
				byte[] bytes = new byte[soundStream.Length];
				soundStream.Read(bytes, 0, (int)soundStream.Length);
				GCHandle pinnedHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned); 
				// This address stays valid only while the handle keeps the array pinned.
				IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(bytes, 0); 
				// For synchronous execution PlaySound blocks until the sound completes.
				// For asynchronous execution the byte array cannot be freed until complete.
				if (PlaySound(ptr, 0, SND.SND_ASYNC|SND.SND_MEMORY|SND.SND_NOWAIT))
				{
					// Starting a new sound stops the previous one, so its buffer can be released.
					if (playingHandle.IsAllocated)
						playingHandle.Free();
					playingHandle = pinnedHandle;
				}
				else
				{
					pinnedHandle.Free();
				}
			}
		}

		/// <summary>
		/// Plays a systems sound. Plays if App.Preferences.SoundsEnabled is true.
		/// </summary>
		public static void PlaySystemSound(string systemSoundId) 
		{
			PlaySystemSound(systemSoundId,false);
		}

		/// <summary>
		/// Plays a systems sound. When overridePreferences is <c>true</c> the sound is played regardless
		/// of the value of App.Preferences.SoundsEnabled
		/// </summary>
		public static void PlaySystemSound(string systemSoundId, bool overridePreferences)
		{
			if ( overridePreferences || App.Preferences.SoundsEnabled )
			{
				// SND_ALIAS makes the string a registry sound alias name, and hmod is 0 because no
				// module is searched. SND_NOWAIT returns at once when the driver is busy, so the
				// sound may be skipped.
				PlaySound(systemSoundId, 0,
					SND.SND_ALIAS|SND.SND_ASYNC|SND.SND_NOWAIT);
			}
		}

		public static void PlaySystemAsterisk()
		{
			PlaySystemSound("SystemAsterisk");
		}

		public static void PlaySystemExclamation()
		{
			PlaySystemSound("SystemExclamation");
		}

		public static void PlaySystemExit()
		{
			PlaySystemSound("SystemExit");
		}

		public static void PlaySystemHand()
		{
			PlaySystemSound("SystemHand");
		}

		public static void PlaySystemQuestion()
		{
			PlaySystemSound("SystemQuestion");
		}

		public static void PlaySystemStart()
		{
			PlaySystemSound("SystemStart");
		}

		/// <summary>
		/// Must equal the manifest-name prefix of the embedded wave files.
		/// </summary>
		private static string directoryName = "Solnotec.Sounds";

		/// <summary>
		/// Keeps the buffer of the sound currently playing from memory pinned.
		/// </summary>
		private static GCHandle playingHandle;

	}
}
