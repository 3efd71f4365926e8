namespace Portfolio.Models
{
    /// <summary>
    /// A tracker account; Password holds the SHA-256 hash once stored.
    /// </summary>
    public class UserModel
    {
        public int UserID { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
