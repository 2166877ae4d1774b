/*
 * Declares a pair of calls that save text under a file name and load text by file name.
 */
namespace WyoRoad.Interfaces
{
    public interface ISaveAndLoad
    {
        void SaveText(string filename, string text);
        string LoadText(string filename);
    }
}
