/*
 * Holds the contact form fields that model binding fills by property name for HomeController.
 */
namespace Portfolio.Models.ContactMe
{
    public class Mailing
    {
        public string From { get; set; }
        public string Name { get; set; }
        public string Contact { get; set; }
        public string Body { get; set; }
    }
}
