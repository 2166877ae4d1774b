/*
 * Maps a numeric condition code held as a string to display text for the road surface or the
 * weather. Condition and Section use that text to build their comma-separated condition summaries,
 * and they skip any empty result.
 */
namespace WyoRoad.Models
{
    public class Code
    {
        public string code { get; set; }
        public string roadCode { get; set; }
        /// <summary>
        /// The 81–86 codes give surface wording and 92–97 give weather wording. Codes 91 and 98 and
        /// any unknown code return an empty string, so the summaries drop them.
        /// </summary>
        public string codeString {
            get {
                switch (code) {
                    case "81":
                        return "Dry Road";
                    case "82":
                        return "Wet Road";
                    case "83":
                        return "Slick Road";
                    case "84":
                        return "Slick in Spots";
                    case "85":
                        return "Drifting Snow";
                    case "86":
                        return "Closed Road";


                    case "91":
                        return "";
                    case "92":
                        return "Snowing";
                    case "93":
                        return "Raining";
                    case "94":
                        return "Strong Winds";
                    case "95":
                        return "Fog";
                    case "96":
                        return "Blowing Snow";
                    case "97":
                        return "Limited Visibility";
                    case "98":
                        return "";
                    default:
                        return "";
                }
            }
        }
    }
}
