/*
 * The field layout of every card kind: its display name, its default icon, and its face fields in
 * display order, each with a default label and field kind. Standard face fields have ids from
 * 32790 up; 32868 is the notes field of every card and 32772 holds the reset keys of an emergency
 * reset card. Ids 1-32767 are fields that the user added to a card.
 * Each field is written "id=Label" or "id=Label/K", where K is the default field kind:
 * P phone, E email, A address, N number, H hidden, L long text, U url, I user name, W password,
 * C pin, D date, M icon; no letter means plain text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DBWalletDotNet.Internal
{
    /// <summary>The layout of one card kind.</summary>
    internal sealed class KindInfo
    {
        internal string Description;
        internal StandardIcon Icon;
        internal int[] FaceFields;
        /// <summary>
        /// Holds an entry only for the kind's own face fields, so DefaultLabel and DefaultKind fall
        /// back to their shared cases for any other id.
        /// </summary>
        internal Dictionary<int, string> Labels = new Dictionary<int, string>();
        /// <summary>
        /// Filled together with Labels in Add, so both dictionaries always have the same keys.
        /// </summary>
        internal Dictionary<int, FieldKind> Kinds = new Dictionary<int, FieldKind>();
    }

    /// <summary>The table of card kinds.</summary>
    internal static class KindSchema
    {
        /// <summary>
        /// No kind's spec string lists this id, so its label "Notes" and its kind Note come from
        /// the fallbacks in DefaultLabel and DefaultKind, whatever the card's kind.
        /// </summary>
        internal const int NotesField = 32868;
        /// <summary>
        /// Also absent from every spec string; DefaultLabel gives "Reset Keys" and DefaultKind
        /// gives Hidden for it on any kind.
        /// </summary>
        internal const int ResetKeysField = 32772;
        internal const int FirstStandardField = 32768;

        /// <summary>
        /// Keyed by the int value of CardKind so that Get can look up a kind number read from
        /// storage, including values that name no listed kind.
        /// </summary>
        private static readonly Dictionary<int, KindInfo> kinds = new Dictionary<int, KindInfo>();
        /// <summary>
        /// Shared fallback for unlisted kinds: no face fields, empty Labels and Kinds dictionaries,
        /// an empty description and the plain card icon.
        /// </summary>
        private static readonly KindInfo empty = new KindInfo { Description = string.Empty, Icon = StandardIcon.Card, FaceFields = new int[0] };

        /// <summary>
        /// Runs once before the first use of KindSchema, so the table is complete whenever Get is
        /// called. A malformed spec string here throws, and the type then fails to initialise.
        /// </summary>
        static KindSchema()
        {
            // The listed order puts Name on Card ahead of Card Type, so FaceFields starts with
            // 32791; "/M" makes Card Type an icon field and "/D" makes Expires a date.
            Add(CardKind.CreditCard, "Credit Card", StandardIcon.CreditCards, "32791=Name on Card|32790=Card Type/M|32792=Card Number|32793=Expires/D|32796=PIN/C|32794=Email/E|32795=Lost or Stolen Phone/P");
            Add(CardKind.Bank, "Bank Account", StandardIcon.Money, "32790=Bank Name|32794=Routing or IFSC Code|32791=Customer ID|32792=Account Number|32795=SWIFT Code|32793=IBAN");
            Add(CardKind.FreeForm, "Free Form", StandardIcon.FreeForm, "32790=Notes/L");
            Add(CardKind.Contact, "Contact", StandardIcon.Contact, "32790=Company|32791=Contact Name|32792=Emergency Phone/P|32794=Fax/P|32795=Phone/P|32796=Cell Phone/P|32793=Notes/L");
            Add(CardKind.Password, "Password", StandardIcon.Passwords, "32790=User Name/I|32791=Password/W|32792=Access Code/H|32793=URL/U|32794=Notes/L");
            // "Type/Country" keeps its slash: the slash is at index 4 of a 12-character label, not
            // second to last, so the label stays whole and the field is plain text. "Date/Place of
            // Issue" is handled the same way.
            Add(CardKind.Passport, "Passport", StandardIcon.Passport, "32790=Passport No.|32791=Type/Country|32792=Authority|32793=Surname|32797=Sex|32794=Given Names|32796=Date of Birth/D|32798=Place of Birth|32795=Date/Place of Issue|32799=Issued/D|32800=Expiry Date/D|32801=Notes/L");
            Add(CardKind.Car, "Car Information", StandardIcon.Car, "32790=License|32791=VIN|32792=Owner|32793=Issued On/D|32795=Expires On/D|32794=Make|32796=Model|32797=License Plate|32798=Insurer|32799=Insurer Phone/P|32800=Policy Number");
            Add(CardKind.HealthInsurance, "Health Insurance", StandardIcon.Health, "32799=Member Name|32791=Insurer|32792=Insurer Phone/P|32793=Emergency Phone/P|32794=Email/E|32790=Hospital Phone/P|32795=Notes/L");
            Add(CardKind.SocialSecurity, "Social Security", StandardIcon.SocialSecurity, "32792=SSN/H|32790=Name|32791=Date of Issue/D");
            Add(CardKind.DriversLicense, "Driver's License", StandardIcon.DriversLicense, "32790=License Number|32791=State|32792=SSN/H|32793=Issued/D|32794=Expires/D");
            Add(CardKind.Library, "Library Card", StandardIcon.Library, "32790=Reader Number|32791=Library|32794=Email/E|32795=Phone/P|32796=Name|32792=Notes/L");
            Add(CardKind.Membership, "Membership Card", StandardIcon.Membership, "32790=Card No.|32791=Organization|32792=Phone/P|32794=Expires On/D|32793=Notes/L");
            Add(CardKind.CallingCard, "Calling Card", StandardIcon.CallingCard, "32790=Card Number|32791=PIN/C|32792=Local Access Number/P|32794=Help Number/P|32795=Vendor|32793=Lost or Stolen Phone/P");
            Add(CardKind.Voter, "Voter Card", StandardIcon.Voting, "32790=Registration No.|32791=Member Of|32792=Polling Place/A|32793=District|32795=Ballot Type|32794=Precinct|32796=Precinct Split|32797=Precinct Part|32798=State Representative");
            Add(CardKind.Insurance, "Insurance Card", StandardIcon.Insurance, "32790=Policy Number|32791=Agency|32792=Insurance Type|32794=Expires On/D|32793=Phone/P|32795=Notes/L");
            Add(CardKind.Voicemail, "Voicemail", StandardIcon.Phone, "32790=Access Number/P|32791=Vendor|32792=Your Phone Number/P|32793=Personal PIN/C|32794=Service Vendor|32795=Service Phone/P|32796=Service Password/W|32797=PIN Change Number/P|32798=Access Email/E|32799=Access PIN/C|32800=Access URL/U|32801=Notes/L");
            Add(CardKind.Clothes, "Clothes", StandardIcon.Clothes, "32790=Vendor|32791=Purchase|32792=Fabric|32793=Color|32794=Waist|32795=Inseam|32796=Shoe|32797=Hem|32798=Button|32799=Sleeve|32800=Notes/L");
            Add(CardKind.GeneralPurpose, "General Purpose", StandardIcon.GeneralPurpose, "32790=Card No.|32791=Account No.|32792=Membership Number|32793=Member ID|32794=SSN/H|32795=Confirmation Number|32796=Order Number");
            Add(CardKind.Notes, "Note", StandardIcon.Notes, "32790=Note/L");
            Add(CardKind.SerialNumber, "Serial Number", StandardIcon.SerialNumber, "32790=Serial Number|32793=Make|32791=Model|32792=Email/E|32796=Order|32794=Phone/P|32795=Notes/L");
            // An empty spec string gives no face fields, because Add drops empty entries.
            Add(CardKind.CustomPicture, "Picture", StandardIcon.Pictures, "");
            Add(CardKind.CombinationLock, "Combination Lock", StandardIcon.CombinationLock, "32790=Combination/H|32791=Reset Code/H|32792=Vendor|32794=Notes/L");
            Add(CardKind.License, "Software Serial Number", StandardIcon.Software, "32790=Serial Number|32791=Software Title|32792=Purchase Date|32793=Version|32794=Media Format|32795=Registration Key/H|32805=Email/E|32804=Support URL/U|32796=Customer Notes|32797=Order Number|32798=Notes/L");
            Add(CardKind.WebSite, "Web Site", StandardIcon.Web, "32790=User ID/I|32791=Web Address/U|32792=Password/W|32793=Access Code/H|32794=Notes/L");
            // "PIN/Account No." is one label of kind Text rather than a PIN field, since more than
            // one character follows the slash.
            Add(CardKind.Prescription, "Prescription", StandardIcon.Prescription, "32790=Drug Name|32792=Prescription Number|32793=Refills/N|32791=Ordering Doctor|32794=Date/D|32795=PIN/Account No.|32796=Security Number/H|32797=Phone/P");
            Add(CardKind.Identification, "Identification", StandardIcon.Identification, "32792=Account Name|32793=Medical Diagnosis|32790=Blood Type|32791=Name");
            Add(CardKind.Emergency, "Emergency", StandardIcon.Important, "32790=Full Name|32791=Reference Name|32792=Reference Email/E|32793=Primary Phone/P|32794=Mobile Phone/P|32795=Friends/Relatives|32796=Emergency Contact|32797=Emergency Phone/P|32798=Notes/L");
            Add(CardKind.LensPrescription, "Lens Prescription", StandardIcon.LensPrescription, "32790=Right Power|32791=Right Base Curve|32792=Right Diameter|32793=Left Power|32794=Left Base Curve|32795=Left Diameter|32796=Referring Doctor|32797=Expires/D|32798=Other|32799=Notes/L");
            Add(CardKind.ContactLensPrescription, "Contact Lens Prescription", StandardIcon.LensPrescription, "32790=Right Power|32791=Right Base Curve|32792=Right Diameter|32793=Left Power|32794=Left Base Curve|32795=Left Diameter|32797=Expires/D|32798=Other|32799=Notes/L");
            Add(CardKind.Cellphone, "Cellphone", StandardIcon.MobilePhone, "32790=Phone/P|32791=PUK/H|32798=Customer Support/P|32794=SIM Card Number|32795=Activation Date/D|32796=Expiration Date/D|32802=Tech Support/P");
            Add(CardKind.Email, "Email", StandardIcon.Web, "32797=User ID/I|32790=User Name|32791=POP3 Server|32792=POP3 Port/N|32793=POP3 Password/W|32794=SMTP Server|32795=SMTP Port/N|32796=SMTP Password/H");
            Add(CardKind.InternetServiceProvider, "Internet Service Provider", StandardIcon.Computer, "32790=Vendor|32793=Lost or Stolen Phone/P|32791=User Name/I|32792=Package|32794=Phone/P|32795=PPPoE Password/W|32796=Host Name|32797=Web Site/U");
            Add(CardKind.Shortcut, "Shortcut", StandardIcon.ShortcutCard, "");
            Add(CardKind.Inert, "Inert", StandardIcon.Card, "");
            Add(CardKind.MasterPasswordProtected, "Protected Card", StandardIcon.Important, "32790=Notes/L");
            // The four reset keys are not face fields here; DefaultLabel and DefaultKind cover
            // them through ResetKeysField.
            Add(CardKind.EmergencyResetCard, "Emergency Reset Card", StandardIcon.Important, "32790=Safe Location|32791=Date Created");
            Add(CardKind.Line, "Line", StandardIcon.Card, "");
            Add(CardKind.FlexCard, "Flex Card", StandardIcon.Card, "");
            Add(CardKind.CloudLogin, "Cloud Login", StandardIcon.Web, "32790=User Name/I|32791=Password/W|32792=URL/U");
            Add(CardKind.PIN_CARD, "PIN", StandardIcon.Important, "32790=PIN/C");
            Add(CardKind.SIMPLE_DENKA_CARD, "Simple Card", StandardIcon.Card, "32790=Notes/L");
        }

        /// <summary>
        /// Parses one spec string into a KindInfo and stores it, replacing any earlier entry for
        /// the same kind. Example: the part "32793=Expires/D" gives id 32793, label "Expires" and
        /// kind Date.
        /// </summary>
        private static void Add(CardKind kind, string description, StandardIcon icon, string fields)
        {
            var info = new KindInfo { Description = description, Icon = icon };
            var ids = new List<int>();
            // RemoveEmptyEntries turns "" into no parts at all, and a doubled or trailing "|" adds
            // nothing.
            foreach (var part in fields.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A part without '=' gives -1 here, and Substring(0, -1) on the next line then
                // throws.
                int eq = part.IndexOf('=');
                // int.Parse throws on anything but a number, so every id must be written in
                // digits.
                int id = int.Parse(part.Substring(0, eq));
                string label = part.Substring(eq + 1);
                var fieldKind = FieldKind.Text;
                // LastIndexOf finds the final slash, so only a suffix can be a kind letter. For
                // "Expires/D" the slash is at 7 and the length is 9, so 7 == 9 - 2 holds.
                int slash = label.LastIndexOf('/');
                // The slash must be followed by exactly one character; slash > 0 keeps a label
                // such as "/P" as text rather than leaving an empty label.
                if (slash > 0 && slash == label.Length - 2)
                {
                    // An unknown letter gives Text, yet the one-letter suffix is still cut off the
                    // label.
                    fieldKind = KindFromLetter(label[slash + 1]);
                    label = label.Substring(0, slash);
                }
                // An id written twice in one string would appear twice in FaceFields while the
                // dictionaries keep only its last label and kind.
                ids.Add(id);
                info.Labels[id] = label;
                info.Kinds[id] = fieldKind;
            }
            info.FaceFields = ids.ToArray();
            kinds[(int)kind] = info;
        }

        /// <summary>
        /// Maps the suffix letters listed in the file header to field kinds; any other letter gives
        /// plain text.
        /// </summary>
        private static FieldKind KindFromLetter(char c)
        {
            switch (c)
            {
                case 'P': return FieldKind.Phone;
                case 'E': return FieldKind.Email;
                case 'A': return FieldKind.Address;
                case 'N': return FieldKind.Number;
                case 'H': return FieldKind.Hidden;
                case 'L': return FieldKind.Note;
                case 'U': return FieldKind.Url;
                case 'I': return FieldKind.UserName;
                case 'W': return FieldKind.Password;
                case 'C': return FieldKind.Pin;
                case 'D': return FieldKind.Date;
                case 'M': return FieldKind.Icon;
                default: return FieldKind.Text;
            }
        }

        /// <summary>The layout of a stored kind value; an empty layout for unknown values.</summary>
        internal static KindInfo Get(int kind)
        {
            // Never returns null: an unlisted value, such as one read from a damaged wallet, gives
            // the shared empty layout.
            return kinds.TryGetValue(kind, out var info) ? info : empty;
        }

        /// <summary>The standard kinds that the built-in templates offer (those of the card display table).</summary>
        internal static IEnumerable<CardKind> TemplateKinds()
        {
            // Yields the values 0 through 31 cast to CardKind, 32 in all, whether or not each
            // value names a member; kinds stored with higher values are never offered here.
            return Enumerable.Range(0, 32).Select(k => (CardKind)k);
        }

        /// <summary>Default label of a field of a kind.</summary>
        internal static string DefaultLabel(int kind, int fieldId)
        {
            // The order of checks matters: a kind's own label wins, then the two shared fields,
            // then a generated name. For example, 32790 of a free form card gives "Notes", and
            // 32868 of an unlisted kind also gives "Notes".
            if (Get(kind).Labels.TryGetValue(fieldId, out var label))
                return label;
            if (fieldId == NotesField)
                return "Notes";
            if (fieldId == ResetKeysField)
                return "Reset Keys";
            // User-added fields and standard ids the kind does not list end here; field 5 of any
            // kind gives "Field 5".
            return "Field " + fieldId;
        }

        /// <summary>Default field kind of a field of a kind.</summary>
        internal static FieldKind DefaultKind(int kind, int fieldId)
        {
            // Uses the same order as DefaultLabel: 32791 of a password card gives Password, 32772
            // gives Hidden, and a user-added id gives Text.
            if (Get(kind).Kinds.TryGetValue(fieldId, out var fieldKind))
                return fieldKind;
            if (fieldId == NotesField)
                return FieldKind.Note;
            if (fieldId == ResetKeysField)
                return FieldKind.Hidden;
            return FieldKind.Text;
        }
    }
}
