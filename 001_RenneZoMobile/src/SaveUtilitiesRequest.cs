using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The utilities part of a property; values are the lower-cased options of UtilitiesStatic.
    /// </summary>
    public class SaveUtilitiesRequest
    {
        public List<string> CoolingType { get; set; }
        public List<string> HeatingType { get; set; }
        public List<string> HeatingFuel { get; set; }
        public List<string> Rooms { get; set; }
    }
}
