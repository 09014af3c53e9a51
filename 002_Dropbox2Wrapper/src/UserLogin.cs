/*
 * Holds a Dropbox token; Secret "SLT" marks Token as a refresh token.
 */
namespace Dropbox2Wrapper
{
    public class UserLogin
    {
        public string Token { get; set; }
        public string Secret { get; set; }
    }
}
