// Stand-in for the audio plugin Plugin.SimpleAudioPlayer, which NuGet does not serve here. It has
// only the members the game calls and stands in for the speaker: Play() writes the name of the
// loaded file to the console, so no sound files are needed.
using System;

namespace Plugin.SimpleAudioPlayer
{
    public static class CrossSimpleAudioPlayer
    {
        public static SimpleAudioPlayer Current { get; } = new SimpleAudioPlayer();
    }

    public class SimpleAudioPlayer
    {
        string loaded;

        public void Load(string fileName) => loaded = fileName;

        public void Play()
        {
            if (loaded != null)
                Console.WriteLine($"(sound: {loaded})");
        }
    }
}
