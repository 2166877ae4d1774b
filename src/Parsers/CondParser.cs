using System.Linq;

using Newtonsoft.Json;
using Xamarin.Forms;

using WyoRoad.Interfaces;
using WyoRoad.Models;

namespace WyoRoad.Parsers
{
    public class CondParser
    {
        /// <summary>
        /// Notifies each condition of the new download that the old one does not hold by its hash
        /// and whose mid point lies within the 10-mile town radius of the town nearest the stored
        /// position. Text that does not parse throws.
        /// </summary>
        public void Process(string newJson, string oldJson)
        {
            var oldHashes = JsonConvert.DeserializeObject<CondIncConstModel>(oldJson).conditions.Select(c => c.hash).ToList();
            var town = App.GetNearestTownSync();

            foreach (var cond in JsonConvert.DeserializeObject<CondIncConstModel>(newJson).conditions)
            {
                if (!oldHashes.Contains(cond.hash) && App.distance(town.lat, town.lng, cond.midLatitude, cond.midLongitude, 'M') < 10)
                {
                    DependencyService.Get<ILocalNotifications>().SendTransientNotification(cond.highway, $"{cond.descText}: {cond.sectionConditions}");
                }
            }
        }
    }
}
