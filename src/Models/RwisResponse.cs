/*
 * Models a response that lists station readings. RwisResponse carries a build and result header,
 * the precipitation types and intensities, two timestamps and an array of Rwis entries. Each entry
 * holds one device's temperatures, wind, visibility, humidity, pressure and precipitation, along
 * with its position. The shown part of the partial SectionsHelper class has only an empty
 * constructor.
 */
using System;

namespace WyoRoad.Models
{
    public partial class SectionsHelper
    {
        public SectionsHelper()
        {
        }
    }

    public class RwisResponse
    {
        public string buildName { get; set; }
        public string buildTimestamp { get; set; }
        public bool deprecated { get; set; }
        public int resultCode { get; set; }
        public int version { get; set; }
        public string buildNumber { get; set; }
        public string[] precipTypes { get; set; }
        public string resultMsg { get; set; }
        public string[] precipIntensities { get; set; }
        /// <summary>
        /// rwisCount is stored on its own, and nothing here keeps it equal to the length of rwis.
        /// </summary>
        public int rwisCount { get; set; }
        public Rwis[] rwis { get; set; }
        public DateTime newest { get; set; }
        public DateTime ts { get; set; }
    }

    public class Rwis
    {
        /// <summary>
        /// surfaceTemp and pressure are floats, while airTemp and dewPoint are ints, so of the
        /// temperatures only the surface value can hold fractions.
        /// </summary>
        public float surfaceTemp { get; set; }
        public int windDirAvg { get; set; }
        public string precipIntensity { get; set; }
        public float latitude { get; set; }
        public int airTemp { get; set; }
        public string description { get; set; }
        public int visibilityFt { get; set; }
        public string windDir { get; set; }
        public int dewPoint { get; set; }
        public int windSpeedAvg { get; set; }
        public int windSpeedGust { get; set; }
        public float ageSec { get; set; }
        public int x_deviceId { get; set; }
        public string precipType { get; set; }
        public int humidity { get; set; }
        public Geometry geometry { get; set; }
        public float longitude { get; set; }
        public DateTime ts { get; set; }
        public int precipRate { get; set; }
        public float pressure { get; set; }
    }
}
