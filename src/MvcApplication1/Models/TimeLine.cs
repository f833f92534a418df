/*
 * One classified ad, tied to its owner through UserID. Photo holds the raw image bytes that
 * GetImageFromDataBase returns, and Prices is free text.
 */
namespace MvcApplication1.Models
{
    public class TimeLine
    {
        public int Id { get; set; }
        public int UserID { get; set; }
        public string Company { get; set; }
        public string Description { get; set; }
        public string Phone { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string Prices { get; set; }
        public string Category { get; set; }
        public byte[] Photo { get; set; }
    }
}
