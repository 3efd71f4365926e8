/*
 * Registration input: the user fields plus a second password entry for confirmation.
 */
namespace Portfolio.Models
{
    public class RegisterModel : UserModel 
    {
        public string PasswordConfirm { get; set; }
    }
}
