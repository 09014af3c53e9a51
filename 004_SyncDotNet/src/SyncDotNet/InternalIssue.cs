/*
 * Turns the numbered cloud-wallet issues into the exceptions the program catches: 155 download,
 * 156 open, 157 unlock, 158 extract, 159 upload.
 */
using System;

namespace SyncDotNet
{
    /// <summary>
    /// Each numbered issue becomes the exception the program catches for it.
    /// </summary>
    internal static class InternalIssue
    {
        internal static class Exceptions
        {
            /// <summary>
            /// All three factories go through Create, so the category does not change the mapping:
            /// createUploadIssue(155) still yields CloudWalletDownloadException.
            /// </summary>
            internal static Exception createDownloadIssue(UInt32 code)
            {
                return Create(code);
            }

            internal static Exception createAccessIssue(UInt32 code)
            {
                return Create(code);
            }

            internal static Exception createUploadIssue(UInt32 code)
            {
                return Create(code);
            }

            private static Exception Create(UInt32 code)
            {
                switch (code)
                {
                    case 155u: return new CloudWalletDownloadException();
                    case 156u: return new CloudWalletOpenException();
                    case 157u: return new CloudWalletUnlockException();
                    case 158u: return new CloudWalletExtractException();
                    case 159u: return new CloudWalletUploadException();
                    // Any other code becomes a generic SyncException whose message carries the
                    // number, for example "Cloud wallet error 200." for 200.
                    default: return new SyncException("Cloud wallet error " + code + ".");
                }
            }
        }
    }
}
