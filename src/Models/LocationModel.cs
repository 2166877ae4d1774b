/*
 * Holds a latitude and longitude pair together with a timestamp.
 */
using System;

namespace WyoRoad.Models
{
    public class LocationModel
    {
        public double lat { get; set; }
        public double lng { get; set; }
        public DateTime time { get; set; }
    }   
}
