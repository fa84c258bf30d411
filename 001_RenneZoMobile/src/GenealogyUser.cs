using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A user of the direct sales downline; Properties holds the graph vertex's property values.
    /// </summary>
    public class GenealogyUser
    {
        public string Id { get; set; }
        public GenealogyProperties Properties { get; set; }

        public class GenealogyProperties
        {
            public List<PropertyValue> FirstName { get; set; }
            public List<PropertyValue> LastName { get; set; }
        }

        public class PropertyValue
        {
            public string Value { get; set; }
        }
    }
}
