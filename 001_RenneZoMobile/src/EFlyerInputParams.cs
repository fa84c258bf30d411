/*
 * Pairs an e-flyer id and a property id with a list of email addresses.
 */
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class EFlyerInputParams
    {
        public string EFlyerId { get; set; }
        public string PropertyId { get; set; }
        public List<string> ToEmailAddress { get; set; }
    }
}
