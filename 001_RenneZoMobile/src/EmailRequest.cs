/*
 * Holds one email: a sender address, a list of recipient addresses, a subject and the body text.
 */
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class EmailRequest
    {
        public string FromEmailAddress { get; set; }
        public List<string> ToEmailAddresses { get; set; }
        public string Subject { get; set; }
        public string MailBody { get; set; }
    }
}
