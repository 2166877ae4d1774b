/*
 * Holds a route's id and name, with its sections given as an array of plain strings.
 */
namespace WyoRoad.Models
{
    public class Route
    {
        public string id { get; set; }
        public string name { get; set; }
        public string[] sections { get; set; }
    }
}
