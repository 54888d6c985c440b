namespace Obsalin.Model
{
    public class DetailDto
    {
        public string Ad { get; set; }
        public string Quantity { get; set; }
        public string CreateDate { get; set; }
        public string HandleDate { get; set; }
    }

    /// <summary>
    /// An offer of the site's offers API.
    /// </summary>
    public class OfferDto
    {
        public string OfferId { get; set; }
        public string Title { get; set; }
        public string CreateAt { get; set; }
    }
}
