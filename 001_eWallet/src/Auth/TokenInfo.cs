/*
 * Plain holder of access and refresh tokens, account id and expiry.
 */
using System;

namespace Auth
{
    internal class TokenInfo
    {
        internal String AccessToken;
        internal String RefreshToken;
        internal String AccountId;
        internal DateTime ExpirationTime;
    }
}
