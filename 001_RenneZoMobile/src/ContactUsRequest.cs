/*
 * Holds one contact-us submission: an id, name and phone, the message text, and a list of email
 * addresses in ToEmail.
 */
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class ContactUsRequest
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public List<string> ToEmail { get; set; }
        public string Message { get; set; }
    }
}
