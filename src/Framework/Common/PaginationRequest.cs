namespace GALREVAN.Framework.Common
{
    public class PaginationRequest
    {
        // Counted from 1.
        public int Page { get; set; }
        public int Size { get; set; }
        // A Dynamic LINQ ordering, such as "UserName desc".
        public string Sort { get; set; }
    }
}
