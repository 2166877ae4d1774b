/*
 * Holds a geometry type and a flat coordinates array, without Geometry's conversion to points.
 */
namespace WyoRoad.Models
{
    public class Geometry1
    {
        public object[] coordinates { get; set; }
        public string type { get; set; }
    }
}
