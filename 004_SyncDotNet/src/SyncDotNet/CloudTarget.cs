/*
 * Abstract sync target backed by a cloud account; the default email accessors return an empty
 * string and discard any value set.
 */
namespace SyncDotNet
{
    public abstract class CloudTarget : UpdateableNameTarget
    {
        public abstract void SaveUpdatedAccessInfo();

        public virtual string getEmail()
        {
            return "";
        }

        public virtual void setEmail(string email)
        {
        }

        public abstract CloudService getCloudService();

        public abstract CloudWalletInterface createCloudWalletWithName(string cloudWalletName);
    }
}
