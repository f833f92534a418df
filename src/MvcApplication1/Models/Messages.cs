/*
 * One contact-form message, stored in Messages1 and listed in full on the admin dashboard.
 */
namespace MvcApplication1.Models
{
    public class Messages
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Subject { get; set; }
        public string Msg { get; set; }
        public bool seen { get; set; }
    }
}
