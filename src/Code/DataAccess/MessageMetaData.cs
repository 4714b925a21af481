/*
 * Supplies display labels for Message's e-mail, contact reason and message text fields; Message
 * attaches it through its MetadataType attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace HelloWorld.Code.DataAccess
{
    public class MessageMetaData
    {
        [Display(Name = "E-mail")]
        public string Email { get; set; }

        [Display(Name = "Contact reason")]
        public int? ContactReasonId { get; set; }

        [Display(Name = "Message")]
        public string Message1 { get; set; }
    }
}
