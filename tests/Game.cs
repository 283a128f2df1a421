using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

// Xamarin.Forms keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyteMex.Tests
{
    /// <summary>
    /// One launch of the app, joined to the platform stand-in as the start joins them. What the
    /// screen, the alerts and the speaker write is kept to read.
    /// </summary>
    sealed class Game : IDisposable
    {
        readonly StringWriter screen = new StringWriter();
        readonly TextWriter console = Console.Out;
        readonly bool ownsProperties;

        public Game(string propertiesPath = null)
        {
            ownsProperties = propertiesPath == null;
            PropertiesPath = propertiesPath ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            Console.SetOut(screen);
            Platform = new FormsPlatform(PropertiesPath, screen);
            Platform.LoadApplication(new App());
        }

        public string PropertiesPath { get; }
        public FormsPlatform Platform { get; }
        public Page Top => Platform.TopPage;
        public MainPage Board => (MainPage)Platform.TopPage;

        /// <summary>Types one line and returns what was written for it.</summary>
        public string Send(object input)
        {
            screen.GetStringBuilder().Clear();
            Platform.Send(input.ToString());
            return screen.ToString();
        }

        public void Dispose()
        {
            Console.SetOut(console);
            if (ownsProperties)
                File.Delete(PropertiesPath);
        }
    }
}
