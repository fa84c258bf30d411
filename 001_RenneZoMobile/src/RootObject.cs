/*
 * Models the reply as a list of results, each with address components and a geometry holding a
 * GeoLocation. The nested types are named from outside as RootObject.Result,
 * RootObject.AddressComponent and RootObject.Geometry.
 */
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Geocoder reply.
    /// </summary>
    public class RootObject
    {
        public List<Result> results { get; set; }

        public class Result
        {
            public List<AddressComponent> address_components { get; set; }
            public Geometry geometry { get; set; }
        }

        public class AddressComponent
        {
            public string long_name { get; set; }
            public string short_name { get; set; }
            public List<string> types { get; set; }
        }

        public class Geometry
        {
            public GeoLocation location { get; set; }
        }
    }
}
