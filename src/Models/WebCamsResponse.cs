/*
 * Models a response that lists webcams: header fields, a webcamsCount, and an array of Webcam
 * entries. Each entry gives its highway, milepost, position and device id, plus an array of Image
 * entries that pair a name with a url.
 */
using System;

namespace WyoRoad.Models
{
    public class WebCamsResponse
    {
        public string buildName { get; set; }
        public string buildTimestamp { get; set; }
        public bool deprecated { get; set; }
        public int resultCode { get; set; }
        public Webcam[] webcams { get; set; }
        public int webcamsCount { get; set; }
        public int version { get; set; }
        public string buildNumber { get; set; }
        public DateTime ts { get; set; }
        public string resultMsg { get; set; }
    }

    public class Webcam
    {
        public Image[] images { get; set; }
        public float latitude { get; set; }
        public string name { get; set; }
        public float milepost { get; set; }
        public string highway { get; set; }
        public int deviceId { get; set; }
        public float longitude { get; set; }
    }

    /// <summary>
    /// This Image type only holds a name and a url string, and loads nothing itself.
    /// </summary>
    public class Image
    {
        public string name { get; set; }
        public string url { get; set; }
    }
}
