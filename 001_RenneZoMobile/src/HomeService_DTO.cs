using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A home service request of a property as listed to its seller.
    /// </summary>
    public class HomeService_DTO
    {
        public string HomeServiceId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public List<string> Photos { get; set; }
        public DateTime? RequestDate { get; set; }
    }
}
