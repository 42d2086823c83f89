/*
 * Settable record for one account's login details, server, window size and character position;
 * server and position start with preset defaults.
 */
namespace BranoTor
{
    public class Account
    {
        /// <summary>
        /// Each new instance gets a fresh random Guid, unless a caller sets it.
        /// </summary>
        public System.Guid Id { get; set; } = System.Guid.NewGuid();
        public string Username { get; set; }
        public string Password { get; set; }
        public string PasswordPlain { get; set; }
        public string Server { get; set; } = "TalbeRex";
        public int WindowWidth { get; set; }
        public int WindowHeight { get; set; }
        public string CharacterPosition { get; set; } = "Center";
    }
}
