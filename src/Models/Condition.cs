/*
 * Represents one reported highway condition stretch, with its landmarks, mileposts, a midpoint
 * coordinate and a list of Code entries. The computed properties turn the codes and the highway
 * name into display values: a section name, a condition summary, a description, and badge text,
 * colour and image.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WyoRoad.Models
{
    public class Condition
    {
        public bool change { get; set; }
        public string toLandmark { get; set; }
        public List<Code> codes { get; set; }
        public float midLongitude { get; set; }
        public float fromMp { get; set; }
        public string impact { get; set; }
        public float toMp { get; set; }
        public string icon { get; set; }
        public string cardinalDirection { get; set; }
        public float midLatitude { get; set; }
        public string fromLandmark { get; set; }
        public string highway { get; set; }
        /// <summary>
        /// Takes the roadCode of the first Code in the list, or returns an empty string when the
        /// list is empty; a null codes list throws here.
        /// </summary>
        public string sectionName { 
            get {
                var c = codes.FirstOrDefault();
                if (c != null) return c.roadCode;
                return "";
            } 
        }
        /// <summary>
        /// Keeps only the first Code per distinct code value, drops entries whose text is empty,
        /// and joins the rest. For example, codes 82, 82, 92 and 91 give "Wet Road, Snowing".
        /// </summary>
        public string sectionConditions{ 
            get {
                return String.Join(", ", codes.GroupBy(c => c.code).Select(cg => cg.First()).Where(c => !String.IsNullOrEmpty(c.codeString)).Select(c => c.codeString));
            } 
        }
        public string descText {
            get { return $"From {fromLandmark} to {toLandmark}"; }
        }
        public string highwayCode {
            // Each replacement removes every occurrence, not just a prefix, so "WY 789" becomes
            // "789" and "I 80" becomes "80".
            get { return highway.Replace("US", "").Replace("I", "").Replace("WY", "").Trim(); }
        }
        public string highwayTextColor {
            get {
                if (highway.Contains("I")) return "#ffffff";
                else if(highway.Contains("US")) return "#000000";
                else if(highway.Contains("WY")) return "#000000";
                return "#000000";
            } 
        }
        public string highwayBackground {
            get {
                // Checks run in the same order as highwayTextColor, so the badge file matches the
                // text colour chosen for the same name.
                if(highway.Contains("I")) return "interstate_badge.png";
                if (highway.Contains("US")) return "us.png";
                if (highway.Contains("WY")) return "wyo.png";
                return "";
            } 
        }
        public string hash { get; set; }
        public DateTime ts { get; set; }
        public string direction { get; set; }
        public int closureReason { get; set; }
    }
}
