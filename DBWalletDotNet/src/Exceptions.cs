/*
 * The exceptions of the wallet engine. The hierarchy follows the order of the callers' catch
 * blocks: password and lockout failures and corrupt files are not DBWalletExceptions, the file
 * access failures are IOExceptions, and over-long values are ArgumentExceptions.
 */
using System;
using System.IO;

namespace DBWalletDotNet
{
    /// <summary>Base of the engine's own failures.</summary>
    public class DBWalletException : Exception
    {
        public DBWalletException() { }
        public DBWalletException(string message) : base(message) { }
        public DBWalletException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>The file is not a wallet or its contents are damaged.</summary>
    public class WalletCorruptException : Exception
    {
        public WalletCorruptException() : base("The wallet file is damaged or is not a wallet.") { }
        public WalletCorruptException(string message) : base(message) { }
    }

    /// <summary>The wallet was written by an older version and must be upgraded first.</summary>
    public class WalletPreviousVersionException : DBWalletException
    {
        public WalletPreviousVersionException() : base("The wallet was made by an older version.") { }
    }

    /// <summary>The wallet was written by a newer version.</summary>
    public class WalletFutureVersionException : DBWalletException
    {
        public WalletFutureVersionException() : base("The wallet was made by a newer version.") { }
    }

    /// <summary>The password is wrong or missing for what was asked.</summary>
    public class PasswordException : Exception
    {
        public PasswordException() : base("The wallet is locked: the password has not been given.") { }
        public PasswordException(string message) : base(message) { }
    }

    /// <summary>Too many wrong passwords: the wallet stays locked for the lockout time.</summary>
    public class WalletLockedException : PasswordException
    {
        public WalletLockedException() : base("Too many wrong passwords: the wallet is locked for a while.") { }
    }

    /// <summary>The wallet would grow past its size limit.</summary>
    public class WalletOutOfSpaceException : DBWalletException
    {
        public WalletOutOfSpaceException() : base("The wallet is full.") { }
    }

    /// <summary>The cards together would grow past their limit.</summary>
    public class CardsSectionOutOfSpaceException : DBWalletException
    {
        public CardsSectionOutOfSpaceException() : base("There is no more room for cards in the wallet.") { }
    }

    /// <summary>One card would grow past its limit.</summary>
    public class CardOutOfSpaceException : DBWalletException
    {
        public CardOutOfSpaceException() : base("The card is too large.") { }
    }

    /// <summary>A field value is longer than allowed.</summary>
    public class FieldTooLongArgumentException : ArgumentException
    {
        public FieldTooLongArgumentException() : base("The field value is too long.") { }
    }

    /// <summary>A category name is longer than allowed.</summary>
    public class CategoryNameTooLongArgumentException : ArgumentException
    {
        public CategoryNameTooLongArgumentException() : base("The category name is too long.") { }
    }

    /// <summary>The wallet file may not be written (or read).</summary>
    public class AccessDeniedIOException : IOException
    {
        public AccessDeniedIOException() : base("Access to the wallet file was denied.") { }
        public AccessDeniedIOException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>The wallet file is in use elsewhere.</summary>
    public class SharingViolationIOException : IOException
    {
        public SharingViolationIOException() : base("The wallet file is in use by another program.") { }
        public SharingViolationIOException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>The open wallet file has been deleted or moved away.</summary>
    public class WalletFileNoLongerExistsIOException : IOException
    {
        public WalletFileNoLongerExistsIOException() : base("The wallet file no longer exists.") { }
    }

    /// <summary>Some cards failed their integrity check; the message names them.</summary>
    public class BadCardsException : DBWalletException
    {
        public BadCardsException() { }
        public BadCardsException(string message) : base(message) { }
    }

    /// <summary>The template wallet holds no templates.</summary>
    public class NoCardsInTemplateWalletException : DBWalletException
    {
        public NoCardsInTemplateWalletException() : base("The template wallet holds no templates.") { }
    }

    /// <summary>The template wallet has a password and none was given.</summary>
    public class TemplatePasswordNotProvidedException : DBWalletException
    {
        public TemplatePasswordNotProvidedException() : base("No password was given for the template wallet.") { }
    }

    /// <summary>A file is too large to embed in a card.</summary>
    public class FileTooBigToEmbedException : DBWalletException
    {
        public FileTooBigToEmbedException() : base("The file is too large to embed in a card.") { }
    }

    /// <summary>The clipboard could not be opened.</summary>
    public class OpenClipboardFailedException : DBWalletException
    {
        public OpenClipboardFailedException() : base("The clipboard could not be opened.") { }
        public OpenClipboardFailedException(string message, Exception inner) : base(message, inner) { }
    }
}
