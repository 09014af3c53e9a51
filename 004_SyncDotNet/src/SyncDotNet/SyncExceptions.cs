/*
 * Exceptions the sync library throws to the program: a failed sync step, Bonjour not running, and
 * the steps of working with a cloud wallet (download, open, unlock, extract, upload).
 */
using System;
using System.Runtime.Serialization;

namespace SyncDotNet
{
    /// <summary>
    /// Base type of every exception in this file, so catching SyncException also catches the
    /// Bonjour and cloud wallet step exceptions. Any of them that reaches WalletSync.Run is caught
    /// there, and its Message becomes the link's error line in the sync log.
    /// </summary>
    [Serializable]
    public class SyncException : Exception
    {
        public SyncException() { }
        public SyncException(string message) : base(message) { }
        public SyncException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Serialization constructor, which a [Serializable] exception needs so that it can be
        /// rebuilt from SerializationInfo. Each subclass below passes its own to this one.
        /// </summary>
        protected SyncException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class BonjourNotRunningException : SyncException
    {
        /// <summary>
        /// The message is fixed, and this type has no overload that takes a message or an inner
        /// exception, so the log line never gives more detail than this text.
        /// </summary>
        public BonjourNotRunningException() : base("Bonjour is not running.") { }
        protected BonjourNotRunningException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class CloudWalletDownloadException : SyncException
    {
        public CloudWalletDownloadException() : base("The cloud wallet could not be downloaded.") { }
        protected CloudWalletDownloadException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class CloudWalletOpenException : SyncException
    {
        public CloudWalletOpenException() : base("The cloud wallet could not be opened.") { }
        protected CloudWalletOpenException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class CloudWalletUnlockException : SyncException
    {
        public CloudWalletUnlockException() : base("The cloud wallet could not be unlocked.") { }
        protected CloudWalletUnlockException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class CloudWalletExtractException : SyncException
    {
        /// <summary>
        /// The message differs from the other cloud wallet steps because the failure is in getting
        /// the wallet out of the downloaded cloud wallet, not in talking to the service.
        /// </summary>
        public CloudWalletExtractException() : base("The wallet could not be extracted from the cloud wallet.") { }
        protected CloudWalletExtractException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class CloudWalletUploadException : SyncException
    {
        public CloudWalletUploadException() : base("The cloud wallet could not be uploaded.") { }
        protected CloudWalletUploadException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
