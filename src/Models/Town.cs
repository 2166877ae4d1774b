/*
 * Models a town with a position and mixed-type sections, and exposes those sections flattened into
 * road code strings.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace WyoRoad.Models
{
    public class Town
    {
        public string name { get; set; }
        public object[] sections { get; set; }
        public float lat { get; set; }
        public float lng { get; set; }
        /// <summary>
        /// Recomputed on every read: string items are added as they are and JArray items are
        /// expanded in order, so ["A", ["B","C"]] gives ["A","B","C"]. Items of any other type are
        /// skipped, and a null sections array makes the loop throw.
        /// </summary>
        public string[] roadCodes {
            get {
                var osections = new List<string>();
                foreach (var item in sections)
                {
                    if (item is string)
                        osections.Add((string)item);
                    else if (item is JArray)
                        foreach (var road in item as JArray)
                        {
                            string roadval = road.Value<string>();
                            osections.Add(roadval);
                        }
                }
                return osections.ToArray();
            }
        }
    }
}
