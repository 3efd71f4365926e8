/*
 * Contract for user accounts: registering, looking up by email, logging in, recording a session ID
 * and checking a session state.
 */
using Portfolio.Data;
using Portfolio.Models;

namespace Portfolio.Services
{
    public interface IUserService
    {
        public string UserInsert(string email, string password);
        public UserModel UserByEmail(string email);
        /// <summary>
        /// Returns object, so callers must check the runtime type of the result.
        /// </summary>
        public object Login(string email, string password);
        public void UpdateSession(int userID, string session);
        public bool CheckUser(SessionState sessionState);
    }
}
