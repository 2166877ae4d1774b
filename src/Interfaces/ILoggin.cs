namespace WyoRoad.Interfaces
{
    /// <summary>
    /// Interface for all logging related calls.
    /// </summary>
    public interface ILoggin
    {
        /// <summary>
        /// Writes one line of text to the log.
        /// </summary>
        void WriteLine(string line);
    }
}
