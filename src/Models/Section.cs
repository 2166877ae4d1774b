/*
 * Describes one highway section with its mileposts, endpoint text, road code, names and geometry.
 * Its computed properties match App-wide data against this section: signs and cameras are matched
 * by distance from the geometry points, and conditions are matched by road code. Nothing is
 * cached, so each property read queries App and walks the geometry again. Badge text, colour and
 * image come from the first entry in commonNames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace WyoRoad.Models
{
    public class Section
    {
        public string commonName { get; set; }
        public string direction { get; set; }
        public int zoom { get; set; }
        public float fromMilepost { get; set; }
        public string fromText { get; set; }
        public float toMilepost { get; set; }
        public string toText { get; set; }
        public Geometry geometry { get; set; }
        public string[] commonNames { get; set; }
        public string fromPhonetic { get; set; }
        public string roadCode { get; set; }
        public string toPhonetic { get; set; }
        public string dominantName { get; set; }
        public string highwayDirection { get; set; }

        /// <summary>
        /// True only when SpeedLimit found a positive value; the -1 failure result counts as no
        /// speed.
        /// </summary>
        public bool HasSpeed
        {
            get
            {
                return SpeedLimit > 0;
            }
        }

        public int SpeedLimit {
            get {
                try
                {
                    // Picks signs of type "VSL" for which App.distance with unit 'M' is below 1
                    // from any geometry point, then returns the smallest message parsed as an
                    // integer. If no sign matches, Min throws on the empty sequence; if a message
                    // is not an integer, Int32.Parse throws. Either way the catch returns -1.
                    return App.GetSigns().Where(c => geometry.Points.Any(p => App.distance(p.Lat, p.Lng, c.geometry.Point.Lat, c.geometry.Point.Lng, 'M') < 1) && c.type == "VSL").ToList().Min(s => Int32.Parse(s.message));
                }
                catch {
                    return -1;
                }
            } 
        }
        public List<Image> Webcams
        {
            get
            {
                try
                {
                    // Gathers the images of every camera within distance 1 ('M') of any geometry
                    // point; any exception yields an empty list.
                    return App.GetCams().Where(c => geometry.Points.Any(p => App.distance(p.Lat, p.Lng, c.latitude, c.longitude, 'M') < 1)).SelectMany(c => c.images).ToList();
                }
                catch (Exception)
                {
                    return new List<Image>();
                }
            }
        }
        public string sectionName
        {
            get
            {
                return "";
            }
        }

        public bool HasWebcams {
            get
            {
                // This reads Webcams twice, so the distance search against App.GetCams runs two
                // times per check.
                return Webcams != null && Webcams.Any();
            }
        }
        public string sectionConditions {
            get {
                try
                {
                    var conditions = App.GetAllConditions();
                    // Uses the first condition that has any code whose roadCode equals this
                    // section's roadCode.
                    var cond = conditions.conditions.FirstOrDefault(c => c.codes.Any(co => co.roadCode == roadCode));
                    if (direction == "I") {
                        // For direction "I", replaces the last character of the road code with "D"
                        // (e.g. "1234I" becomes "1234D") and appends the matching condition's
                        // codes. The append goes into the matched Condition's own list in place.
                        string secRdCoad =  roadCode.Substring(0, roadCode.Length - 1) + "D";
                        var secCond = conditions.conditions.FirstOrDefault(c => c.codes.Any(co => co.roadCode == secRdCoad));
                        if (secCond != null) cond.codes.AddRange(secCond.codes);
                    }
                    // Applies the same dedupe-by-code and empty-text filter as
                    // Condition.sectionConditions. A missing match leaves cond null, so the
                    // exception lands in the catch and returns "No Data".
                    return String.Join(", ", cond.codes.GroupBy(c => c.code).Select(cg => cg.First()).Where(c => !String.IsNullOrEmpty(c.codeString)).Select(c => c.codeString));
                }
                catch {
                    return "No Data";
                }
            } 
        }
        public string descText {
            get {
                return $"From {fromText} to {toText}";
            }
        }
        public string highwayCode {
            get {
                // Reads commonNames[0], so an empty or null commonNames array throws from this
                // property and from the colour and background properties below.
                return commonNames[0].Replace("US", "").Replace("I", "").Replace("WY", "").Trim();
            }
        }
        public string highwayTextColor
        {
            get
            {
                if (commonNames[0].Contains("I")) return "#ffffff";
                else if (commonNames[0].Contains("US")) return "#000000";
                else if (commonNames[0].Contains("WY")) return "#000000";
                return "#000000";
            }
        }
        public ImageSource highwayBackground
        {
            get
            {
                if (commonNames[0].Contains("I")) return ImageSource.FromFile("interstate_badge.png");
                if (commonNames[0].Contains("US")) return ImageSource.FromFile("us.png");
                if (commonNames[0].Contains("WY")) return ImageSource.FromFile("wyo.png");
                // Unlike Condition's string version, this returns null rather than an empty file
                // name when no prefix matches.
                return null;
            }
        }
    }
}
