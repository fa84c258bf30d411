namespace RenneZo.Mobile
{
    /// <summary>
    /// A vendor's service request with the client who sent it.
    /// </summary>
    public class ServiceRequestDetails_DTO
    {
        public ServiceRequest ServiceRequest { get; set; }
        public ProspectClient ProspectClient { get; set; }
    }
}
