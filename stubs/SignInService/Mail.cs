// Stands in for the account service's e-mails: a mail that the service would send, kept instead.
namespace SignInService
{
    /// <summary>An e-mail of the account service: "confirmation" or "password_reset", to an account's address.</summary>
    public class Mail
    {
        public string Kind;

        public string To;

        public string LoginName;

        public override string ToString()
        {
            return Kind + " mail to " + To + " (" + LoginName + ")";
        }
    }
}
