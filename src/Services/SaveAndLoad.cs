using System;
using System.IO;

using Xamarin.Forms;

using WyoRoad.Interfaces;

[assembly: Dependency(typeof(WyoRoad.Services.SaveAndLoad))]
namespace WyoRoad.Services
{
    /// <summary>
    /// Keeps each file in the user's local application data folder.
    /// </summary>
    public class SaveAndLoad : ISaveAndLoad
    {
        public void SaveText(string filename, string text)
        {
            File.WriteAllText(PathOf(filename), text);
        }

        /// <summary>
        /// A file never saved reads as empty text.
        /// </summary>
        public string LoadText(string filename)
        {
            var path = PathOf(filename);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        static string PathOf(string filename)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), filename);
        }
    }
}
