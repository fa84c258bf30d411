/*
 * Pairs an optional sold date with an optional sold price.
 */
using System;

namespace RenneZo.Mobile
{
    public class PropertyHistory
    {
        public DateTime? SoldDate { get; set; }
        public double? SoldPrice { get; set; }
    }
}
