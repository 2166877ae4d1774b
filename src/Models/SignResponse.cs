/*
 * Models a response that lists signs: a build and result header, a signCount, and an array of Sign
 * entries. Each entry has a message, a type, valid and blank flags, a device id and a SignGeo
 * position.
 */
using System;

namespace WyoRoad.Models
{
    public class SignResponse
    {
        public string buildName { get; set; }
        public Sign[] signs { get; set; }
        public string buildTimestamp { get; set; }
        public int signCount { get; set; }
        public bool deprecated { get; set; }
        public int resultCode { get; set; }
        public int version { get; set; }
        public string buildNumber { get; set; }
        public DateTime ts { get; set; }
        public string resultMsg { get; set; }
    }

    public class Sign
    {
        public bool valid { get; set; }
        public bool blank { get; set; }
        public string name { get; set; }
        public SignGeo geometry { get; set; }
        public string message { get; set; }
        public string type { get; set; }
        public int deviceId { get; set; }
    }

    public class SignGeo
    {
        public float[] coordinates { get; set; }
        public string type { get; set; }
        /// <summary>
        /// coordinates are read as longitude first and latitude second, so [-105.5, 41.3] gives Lat
        /// 41.3 and Lng -105.5. A new Point is built on every read, and a null array or one shorter
        /// than two values makes the getter throw.
        /// </summary>
        public Point Point {
            get
            {
                return new Point()
                {
                    Lat = coordinates[1],
                    Lng = coordinates[0]
                };
            }
        }
    }
}
