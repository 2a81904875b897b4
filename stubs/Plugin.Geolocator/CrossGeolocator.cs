// Stands in for Plugin.Geolocator: this machine has no location provider, so no position is ever fixed.
using System;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public class CrossGeolocator
    {
        public static CrossGeolocator Current { get; } = new CrossGeolocator();

        public Task<Position> GetPositionAsync(int timeoutMilliseconds)
        {
            return Task.FromException<Position>(new InvalidOperationException("No location provider on this machine"));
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
