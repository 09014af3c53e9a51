/*
 * Stores a registration code and key as a License card in an open, writable wallet, and reads them
 * back later. TryCreateRegistrationCard checks the wallet, the inputs and the trial state. Unless
 * forced, it skips creation when the same pair is already stored. It then adds a styled card,
 * saves it, and tries to embed a logo image. TryGetRegistrationValues scans search results for the
 * first non-shortcut License card with both values filled, and HasRegistration reports only
 * whether one exists. Writer and reader depend on the code being in field 32805 and the key in
 * field 32804.
 */
using System;
using System.IO;

namespace RegistrationCards
{
    internal class RegistrationCardFactory
    {
        /// <summary>
        /// Returns true with the new card's Id only when a card was created; every refusal returns
        /// false with cardId left at 0. The force flag bypasses only the duplicate check, not the
        /// wallet, input or trial checks.
        /// </summary>
        internal static bool TryCreateRegistrationCard(DBWalletDotNet.Wallet wallet, long categoryId, out long cardId, string registrationCode, string registrationKey, string registeredTo, bool force = false)
        {
            cardId = 0;
            // The wallet must be open and writable, and must not be flagged IsNoPassword.
            if (wallet == null || !wallet.IsOpen || wallet.IsReadOnly || wallet.IsNoPassword)
                return false;

            if (categoryId == 0)
                return false;

            if (string.IsNullOrEmpty(registrationCode) || string.IsNullOrEmpty(registrationKey))
                return false;

            // Codes starting with this fixed prefix are refused; the check is ordinal, so it is
            // case-sensitive.
            if (registrationCode.StartsWith("CALTERIO", StringComparison.Ordinal))
                return false;

            eWallet.TrialUtilities.TrialState trialState = eWallet.TrialUtilities.TrialStatus();
            // Creation is refused in the Evaluating, Expired and Extended trial states; any other
            // state passes.
            if (trialState == eWallet.TrialUtilities.TrialState.Evaluating
                ||  trialState == eWallet.TrialUtilities.TrialState.Expired
                ||  trialState == eWallet.TrialUtilities.TrialState.Extended)
                return false;

            string existingCode, existingKey;
            // Without force, an identical code and key already in the wallet makes this call a
            // no-op. A different pair adds another card and never removes the existing one.
            if (!force
                && TryGetRegistrationValues(wallet, out existingCode, out existingKey)
                && existingCode == registrationCode && existingKey == registrationKey)
                return false;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card())
            {
                card.CategoryId = categoryId;
                card.Kind = DBWalletDotNet.CardKind.License;
                card.Name = "eWallet Registration";
                // The base name is set first so EnsureUniqueName has something to adjust. Its
                // result is assigned before Add.
                card.Name = wallet.Cards.EnsureUniqueName(card);
                wallet.Cards.Add(card);
                // These display settings come after Add and are persisted by the UpdateCardSafely
                // call below.
                card.ViewKind = DBWalletDotNet.ViewKind.Wallet;
                card.CornerShape = DBWalletDotNet.CornerShape.RoundedCorner;
                card.Gradient = DBWalletDotNet.ShowHide.Never;
                card.Icon = DBWalletDotNet.ShowHide.Never;
                card.StandardIcon = DBWalletDotNet.StandardIcon.License;
                card.Border = DBWalletDotNet.ShowHide.Always;
                card.BackgroundColor = System.Drawing.Color.FromArgb(240, 240, 240);

                card.SetFieldValue(32790, "eWallet® Registration");
                card.SetFieldValue(32791, "Calterio Software");
                card.SetFieldValue(32792, registeredTo);
                card.SetFieldValue(32805, registrationCode);
                card.SetFieldValue(32804, registrationKey);
                // The key field is marked Hidden. Both ids must match the ones
                // TryGetRegistrationValues reads.
                card.SetFieldKind(32804, DBWalletDotNet.FieldKind.Hidden);
                card.SetFieldValue(32798, "http://support.example/support");
                card.SetFieldKind(32798, DBWalletDotNet.FieldKind.Link);
                card.SetFieldValue(32793, "Windows PC (desktop)");
                card.SetFieldLabel(32793, "Platform");
                card.SetFieldValue(32868, "eWallet is a registered trademark of Calterio Software, Inc.");

                Persistence.PersistenceExtensions.UpdateCardSafely(card, wallet);

                // The logo is tried only when at least two embedded-file slots and more than 30720
                // bytes are free. Otherwise the card is kept without it.
                if (wallet.NumberOfEmbeddedFileSlotsFree > 1 && wallet.NumberOfBytesFree > 30720)
                {
                    // Exceptions here are swallowed, so the card saved above still counts as
                    // created and true is returned.
                    try
                    {
                        // SetAttachedFile takes a file path, so the embedded resource is first
                        // copied to a temp file. A second save then persists the attachment.
                        string tempFile = System.IO.Path.GetTempFileName();
                        using (Stream logoStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("eWallet.res.eWalletWatermark30t.png"))
                        using (FileStream fileStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
                            logoStream.CopyTo(fileStream);
                        card.SetAttachedFile(tempFile, DBWalletDotNet.FileAttachmentSlot.CardLogo, DBWalletDotNet.FileAttachmentKind.Embed);
                        Persistence.PersistenceExtensions.UpdateCardSafely(card, wallet);
                        System.IO.File.Delete(tempFile);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Id is read inside the using block, before the card is disposed.
                cardId = card.Id;
            }

            return true;
        }

        /// <summary>
        /// Returns false with empty outputs for a null or closed wallet. Only cards returned by the
        /// text search are examined.
        /// </summary>
        internal static bool TryGetRegistrationValues(DBWalletDotNet.Wallet wallet, out string registrationCode, out string registrationKey)
        {
            registrationCode = "";
            registrationKey = "";

            if (wallet == null || !wallet.IsOpen)
                return false;

            bool found = false;

            var cardIds = wallet.Cards.Search("eWallet registration");
            foreach (long id in cardIds)
            {
                DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, id);
                if (card.IsShortcut)
                    continue;

                DBWalletDotNet.CardKind? kind = card.Kind;
                if (kind == DBWalletDotNet.CardKind.License)
                {
                    // A License card with just one of the two values does not stop the loop. If no
                    // card has both, the outputs keep the last card's values while false is
                    // returned.
                    registrationCode = card.GetFieldValue(32805);
                    registrationKey = card.GetFieldValue(32804);

                    if (!string.IsNullOrEmpty(registrationCode) && !string.IsNullOrEmpty(registrationKey))
                    {
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// The values found are discarded; only whether a complete registration card exists
        /// matters.
        /// </summary>
        internal static bool HasRegistration(DBWalletDotNet.Wallet wallet)
        {
            string registrationCode = "";
            string registrationKey = "";

            return TryGetRegistrationValues(wallet, out registrationCode, out registrationKey);
        }
    }
}
