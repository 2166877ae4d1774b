// Stand-in for the phone's GPS device and its geolocation plugin: it holds the current fix that the
// phone stand-in and the tests set. There is no device to ask, so with no fix a request ends
// canceled, as one that times out does.
using System.Threading;
using System.Threading.Tasks;

using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static Geolocator Current { get; } = new Geolocator();
    }

    public class Geolocator
    {
        /// <summary>
        /// The device's current fix; null while it has none.
        /// </summary>
        public Position Fix { get; set; }

        public double DesiredAccuracy { get; set; }

        public Task<Position> GetPositionAsync(int timeoutMilliseconds)
        {
            var fix = Fix;
            return fix == null ? Task.FromCanceled<Position>(new CancellationToken(true)) : Task.FromResult(fix);
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
