// Stand-in for Un4seen.Bass (Bass.Net and the native BASS library), which no package registry
// serves, and whose sound output is a device that is not here. It holds only the members the demo
// calls: streams are handles to files that could be opened; nothing is decoded or heard.
using System.Collections.Generic;
using System.IO;

namespace Un4seen.Bass
{
    public enum BASSStream
    {
        BASS_DEFAULT = 0
    }

    public static class Bass
    {
        static bool initialised;
        static readonly List<int> streams = new List<int>();

        public static bool BASS_Init(int device, int frequency)
        {
            initialised = true;
            return true;
        }

        /// <summary>
        /// Returns a new non-zero handle when BASS was initialised and the file can be opened, and 0
        /// otherwise.
        /// </summary>
        public static int BASS_StreamCreateFile(string file, long offset, long length, BASSStream flags)
        {
            if (!initialised)
                return 0;
            try
            {
                File.OpenRead(file).Dispose();
            }
            catch (IOException)
            {
                return 0;
            }
            streams.Add(streams.Count + 1);
            return streams.Count;
        }

        /// <summary>
        /// Says whether handle is one of the streams; nothing is played.
        /// </summary>
        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            return streams.Contains(handle);
        }
    }
}
