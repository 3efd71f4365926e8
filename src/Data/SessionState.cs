/*
 * Holds a user's email, numeric ID and session ID, and is passed to portfolio listing and user
 * checks.
 */
namespace Portfolio.Data
{
    public class SessionState
    {
        public string Email { get; set; }
        public int UserID { get; set; }
        public string SessionID { get; set; }
    }
}
