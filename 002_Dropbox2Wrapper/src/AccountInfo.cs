/*
 * Plain data holder for the account fields Dropbox2Client.AccountInfo copies from the SDK's
 * FullAccount, plus a numeric uid.
 */
namespace Dropbox2Wrapper
{
    public class AccountInfo
    {
        /// <summary>
        /// ISO two letter string
        /// </summary>
        public string country { get; set; }

        public string email { get; set; }

        public string display_name { get; set; }

        public long uid { get; set; }

        public string accountId { get; set; }
    }
}
