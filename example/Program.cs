using System;
using System.IO;
using Xamarin.Forms.Platform.Android;

namespace SyteMex.Example
{
    /// <summary>
    /// The start: the part an Android head's MainActivity does. It sets the platform up, loads the
    /// app into it and runs it, here on the console.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            string localData = Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            string properties = Path.Combine(localData, "SyteMex", "properties.xml");
            var platform = new FormsPlatform(properties, Console.Out);
            platform.LoadApplication(new App());
            platform.Run(Console.In);
        }
    }
}
