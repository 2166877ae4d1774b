/*
 * Carries one sections response: the Section array plus a count, result code and message, build
 * details, a version, a deprecation flag and a timestamp.
 */
using System;

namespace WyoRoad.Models
{
    public class SectionsRequest
    {
        public string resultMsg { get; set; }
        public int sectionsCount { get; set; }
        public bool deprecated { get; set; }
        /// <summary>
        /// Each Section in this array works out its speed limit, webcams and conditions from App
        /// data only when those properties are read.
        /// </summary>
        public Section[] sections { get; set; }
        public string buildNumber { get; set; }
        public string buildName { get; set; }
        public DateTime ts { get; set; }
        public int resultCode { get; set; }
        public string buildTimestamp { get; set; }
        public int version { get; set; }
    }
}
