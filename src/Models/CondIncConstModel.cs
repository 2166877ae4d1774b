namespace WyoRoad.Models
{
    /// <summary>
    /// Envelope of the conditions, incidents and construction feed.
    /// </summary>
    public class CondIncConstModel
    {
        public Condition[] conditions { get; set; }
    }
}
