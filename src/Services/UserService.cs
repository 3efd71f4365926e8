/*
 * Registers, looks up and logs in users, with all storage going through the static DBService.
 * UserInsert checks the password and then the email in a fixed order, and returns the first
 * failure message. Once every check passes, it stores the user with a PasswordHasher hash and
 * returns an empty string. Login accepts a password that matches either that hash or a SHA-256 hex
 * digest, then saves a new GUID session for the user. CheckUser later asks DBService whether a
 * user ID and session pair is on record.
 */
using System;
using Microsoft.AspNetCore.Identity;
using Portfolio.Data;
using Portfolio.Models;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Portfolio.Services
{
    public class UserService : IUserService
    {
        // Stores each password as a salted PBKDF2 hash.
        private static readonly PasswordHasher<UserModel> PasswordHasher = new PasswordHasher<UserModel>();

        /// <summary>
        /// Returns an empty string on success and a message otherwise, so callers must test for
        /// emptiness, not null.
        /// </summary>
        public string UserInsert(string email, string password)
        {
            if (string.IsNullOrWhiteSpace(password))
            { 
                 return "Heslo musí být zadané";
            }
            else
            {
                // No pattern is anchored, so each only has to occur somewhere in the password. For
                // example, ".{8}" holds for any run of eight non-newline characters: "Abcdefg1!"
                // passes the length rule while "Abc1!" fails it.
                Regex containsDigit = new Regex("[0-9]+");
                Regex containsUpperCaseLetter = new Regex("[A-Z]+");
                Regex atLeastEightCharacters = new Regex(".{8}");
                Regex containsLowerCaseLetter = new Regex("[a-z]+");
                Regex containsSpecial = new Regex("[!@#$%^&*()_+=\\[{\\]};:<>|./?,-]");
                if (!containsLowerCaseLetter.IsMatch(password))
                {
                    return "Heslo musí obsahovat minimálně jedno malé písmeno";
                }
                if (!containsUpperCaseLetter.IsMatch(password))
                {
                    return "Heslo musí obsahovat minimálně jedno velké písmeno";
                }
                if (!atLeastEightCharacters.IsMatch(password))
                {
                    return "Heslo musí být minimálně 8 znaků dlouhé";
                }
                if (!containsDigit.IsMatch(password))
                {
                    return "Heslo musí obsahovat minimálně jednu číslici.";
                }
                if (!containsSpecial.IsMatch(password))
                {
                    return "Heslo musí obsahovat minimálně jeden speciální znak";
                }
                if (!new EmailAddressAttribute().IsValid(email)) return "Špatná emailová adresa";

                // The duplicate-email lookup runs only after all format checks pass, so a weak
                // password is reported even when the email is already taken.
                var user = UserByEmail(email);
                if (user != null) return "Email je již použitý";
                var passwordAsHashString = PasswordHasher.HashPassword(null, password);
                DBService.UserInsert(email, passwordAsHashString);
                return string.Empty;
            }
        }

        public UserModel UserByEmail(string email)
        {
            return DBService.User(email);
        }

        /// <summary>
        /// Returns null when the email is unknown or the password matches neither stored form.
        /// Otherwise it returns an anonymous object with Email, UserID and the new Session.
        /// </summary>
        public object Login(string email, string password)
        {
            var user = UserByEmail(email);
            var passwordAsHashString = ComputeSha256Hash(password);
            // A password stored earlier as a plain SHA-256 hash still logs in.
            if (user != null && (passwordAsHashString == user.Password || PasswordHasher.VerifyHashedPassword(user, user.Password, password) != PasswordVerificationResult.Failed))
            {
                var session = Guid.NewGuid().ToString();
                DBService.UserSetSession(user.UserID, session);
                return new
                {
                    user.Email,
                    user.UserID,
                    Session = session
                };
            }
            else
                return null;
        }

        public void UpdateSession(int userID, string session)
        {
            DBService.UserSetSession(userID, session);
        }


        public bool CheckUser(SessionState sessionState)
        {
            // Returns true whenever DBService returns any non-null value for the pair, whatever
            // that value is.
            return DBService.UserSessionCheck(sessionState.UserID, sessionState.SessionID).HasValue;
        }


        public static string ComputeSha256Hash(string rawData)
        {
            // Create a SHA256   
            using (SHA256 sha256Hash = SHA256.Create())
            {
                // ComputeHash - returns byte array  
                byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(rawData));

                // Convert byte array to a string   
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Format "x2" writes each byte as two lowercase hex digits, so byte 10 becomes
                    // "0a". The 32-byte digest therefore yields a 64-character string, which Login
                    // compares with user.Password.
                    builder.Append(bytes[i].ToString("x2"));
                }
                return builder.ToString();
            }
        }

   
    }
}
