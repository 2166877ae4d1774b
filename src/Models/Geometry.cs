/*
 * Deserializes a GeoJSON-style geometry whose coordinates arrive as untyped arrays and turns them
 * into a flat list of Point values.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace WyoRoad.Models
{
    public class Geometry
    {
        public string type { get; set; }
        public object[][] coordinates { get; set; }
        public IEnumerable<Point> Points
        {
            // Builds a new list on every read. Each coordinate pair is read as [longitude,
            // latitude], so index 1 becomes Lat and index 0 becomes Lng.
            get {
                var ret = new List<Point>();
                foreach(var p in coordinates)
                {
                    // When the first element is itself a JArray, the entry is a nested run of
                    // pairs, and each pair in it is flattened into the result; otherwise the entry
                    // is a single pair.
                    if (p[0] is JArray)
                        foreach (var g in p) {
                            var loc = new Point { Lat = ((JArray)g)[1].Value<double>(), Lng = ((JArray)g)[0].Value<double>() };
                            ret.Add(loc);
                        }
                    else {
                        var loc = new Point { Lat = (double)p[1], Lng = (double)p[0] };
                        ret.Add(loc);
                    }
                }
                return ret;
            }
        }
    }

    public class Point {
        public double Lat { get; set; }
        public double Lng { get; set;}
    }
}
