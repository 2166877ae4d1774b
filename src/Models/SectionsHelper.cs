/*
 * Deserializes the cached sections text into a sections request, or returns one with an empty
 * array when the cache holds no text.
 */
using System;
using Newtonsoft.Json;
using WyoRoad.Interfaces;
using Xamarin.Forms;

namespace WyoRoad.Models
{
    public partial class SectionsHelper
    {
        /// <summary>
        /// Reads sections only from the sections.txt cache and never downloads.
        /// </summary>
        public static SectionsRequest GetSections()
        {
            var data = DependencyService.Get<ISaveAndLoad>().LoadText("sections.txt");
            if (!String.IsNullOrEmpty(data))
            {
                return JsonConvert.DeserializeObject<SectionsRequest>(data);
            }
            else
            {
                // Callers get an empty array rather than null, so they can iterate without a
                // check.
                return new SectionsRequest() { sections = new Section[0] };
            }
        }
    }
}
