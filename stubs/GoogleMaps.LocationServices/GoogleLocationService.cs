// Stand-in for GoogleMaps.LocationServices: Google's geocoding service cannot be reached here and
// no served package geocodes. It looks the address up in places.txt (a small table shipped beside
// this assembly: name|latitude|longitude) and returns null for a place it does not know. The table
// is found through the assembly's CodeBase, its bin folder, since ASP.NET runs a shadow copy.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GoogleMaps.LocationServices
{
    public class MapPoint
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class GoogleLocationService
    {
        public MapPoint GetLatLongFromAddress(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
                return null;
            string table = Path.Combine(Path.GetDirectoryName(new Uri(typeof(GoogleLocationService).Assembly.CodeBase).LocalPath), "places.txt");
            string wanted = address.Trim().ToLowerInvariant();
            foreach (string line in File.ReadAllLines(table))
            {
                string[] parts = line.Split('|');
                if (parts.Length == 3 && (wanted == parts[0].ToLowerInvariant() || wanted.StartsWith(parts[0].ToLowerInvariant() + ",")))
                {
                    return new MapPoint
                    {
                        Latitude = double.Parse(parts[1], CultureInfo.InvariantCulture),
                        Longitude = double.Parse(parts[2], CultureInfo.InvariantCulture)
                    };
                }
            }
            return null;
        }
    }
}
