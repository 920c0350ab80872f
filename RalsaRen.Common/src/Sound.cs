using System;
using System.Runtime.InteropServices;

namespace RalsaRen.Common
{
    /// <summary>
    /// This class is helping in sound reproduction.
    /// </summary>
    public class Sound
    {
        /// <summary>
        /// These flag values match the WinMM PlaySound constants and are combined with bitwise OR.
        /// </summary>
        public int SND_ASYNC = 0x0001;      /* play asynchronously */
        public int SND_FILENAME = 0x00020000;     /* name is file name */
        public int SND_PURGE = 0x40;

        /// <summary>
        /// Plays a sound from specified file name.
        /// </summary>
        /// <param name="fname">Path to file.</param>
        /// <param name="Mod">Module handler.</param>
        /// <param name="flag">Flags.</param>
        /// <returns></returns>
        [DllImport("WinMM.dll")]
        public static extern bool PlaySound (string fname, int Mod, int flag);

        /// <summary>
        /// This method plays a specified sound file.
        /// </summary>
        /// <param name="fname">File path.</param>
        /// <param name="SoundFlags">Flags.</param>
        public void Play(string fname, int SoundFlags)
        {
            PlaySound(fname, 0, SoundFlags);
        }

        /// <summary>
        /// Play a sound from specified file.
        /// </summary>
        /// <param name="fname">File path.</param>
        public static void Play(string fname)
        {
            // Plays the file asynchronously, so this returns before playback ends. Starting a new
            // sound replaces the one already playing.
            Sound snd = new Sound();
            snd.Play(fname, snd.SND_FILENAME | snd.SND_ASYNC);
        }

        /// <summary>
        /// Stop playing sound.
        /// </summary>
        public static void Stop()
        {
            Sound snd = new Sound();
            snd.StopPlay();
        }

        /// <summary>
        /// Stop playing sound.
        /// </summary>
        public void StopPlay()
        {
            // Passing a null file name with SND_PURGE stops the sound that is currently playing.
            PlaySound(null, 0, SND_PURGE);
        }
    }
}
