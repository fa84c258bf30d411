/*
 * Holds one settable list of photo URL strings.
 */
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class MeltaVanGallery
    {
        public List<string> PhotoUrls { get; set; }
    }
}
