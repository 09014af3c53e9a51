/*
 * The engine's own clipboard format for cards. Copying puts the card's plain contents (metadata,
 * fields and embedded files) on the system clipboard under a private format, protected for the
 * current user with the Data Protection API, so that a paste into any wallet can encrypt it
 * anew under that wallet's key. Clipboard calls run on an STA thread, as the system clipboard
 * requires.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using DBWalletDotNet.Internal;

namespace DBWalletDotNet
{
    /// <summary>What the clipboard holds, for the engine.</summary>
    public static class Clipboard
    {
        /// <summary>What can be pasted.</summary>
        public enum ContainsKind
        {
            None = 0, NothingUseful = 0,
            Card = 1, Wallet = 1
        }

        private const string Format = "DBWalletDotNet.Card.1";
        private static readonly byte[] Entropy = System.Text.Encoding.ASCII.GetBytes(Format);

        /// <summary>Card when a card copied by the engine is on the clipboard; None otherwise, also when the clipboard is busy.</summary>
        public static ContainsKind Contains()
        {
            try
            {
                return Read() != null ? ContainsKind.Card : ContainsKind.None;
            }
            catch (Exception)
            {
                return ContainsKind.None;
            }
        }

        /// <summary>Puts a card's plain contents on the clipboard.</summary>
        internal static void Put(Card card)
        {
            var record = card.record.Clone();
            record.Id = 1;
            record.Payload = card.Payload.ToBytes();
            record.PayloadHash = null;
            for (int s = 0; s < CardRecord.SlotCount; s++)
            {
                var a = record.Attachments[s];
                if (a != null && a.Kind == (int)FileAttachmentKind.EmbeddedFile)
                {
                    a.Data = card.GetEmbeddedFileData((FileAttachmentSlot)s);
                    a.Hash = null;
                }
            }
            var model = new WalletModel { Version = WalletBase.DatabaseVersion };
            model.Cards.Add(record.Id, record);
            var plain = model.ToBytes();
            string text = Convert.ToBase64String(ProtectedData.Protect(plain, Entropy, DataProtectionScope.CurrentUser));
            Array.Clear(plain, 0, plain.Length);
            RunSta(() => System.Windows.Forms.Clipboard.SetDataObject(new System.Windows.Forms.DataObject(Format, text), true));
        }

        /// <summary>A new detached card from the clipboard, or null when it holds none.</summary>
        internal static Card Take()
        {
            var record = Read();
            if (record == null)
                return null;
            var card = new Card();
            card.record = record;
            card.payload = CardPayload.FromBytes(record.Payload);
            card.payloadChanged = true;
            record.Payload = null;
            record.Id = 0;
            for (int s = 0; s < CardRecord.SlotCount; s++)
            {
                var a = record.Attachments[s];
                if (a != null && a.Kind == (int)FileAttachmentKind.EmbeddedFile)
                {
                    card.pendingFiles[s] = a.Data;
                    a.Data = null;
                }
            }
            return card;
        }

        /// <summary>The card record on the clipboard, with plain payload and files; null when there is none.</summary>
        private static CardRecord Read()
        {
            string text = null;
            RunSta(() =>
            {
                var data = System.Windows.Forms.Clipboard.GetDataObject();
                if (data != null && data.GetDataPresent(Format))
                    text = data.GetData(Format) as string;
            });
            if (text == null)
                return null;
            try
            {
                var plain = ProtectedData.Unprotect(Convert.FromBase64String(text), Entropy, DataProtectionScope.CurrentUser);
                var model = WalletModel.FromBytes(plain);
                foreach (var r in model.Cards.Values)
                    return r;
                return null;
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is WalletCorruptException)
            {
                return null;
            }
        }

        /// <summary>Runs a clipboard action on an STA thread; a busy clipboard gives OpenClipboardFailedException.</summary>
        private static void RunSta(Action action)
        {
            Exception failure = null;
            ThreadStart body = () =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            };
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                body();
            else
            {
                var t = new Thread(body);
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
                t.Join();
            }
            if (failure != null)
                throw new OpenClipboardFailedException(failure.Message, failure);
        }
    }
}
