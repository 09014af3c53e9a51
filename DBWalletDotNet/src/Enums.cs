/*
 * The enumerations and delegates of the wallet engine. Several callers spell one value in
 * different ways, so many values carry aliases that share one number. Values that callers use as
 * numbers keep the numbers they imply: CardKind 0-31 index the card display table, FieldKind is
 * dense from Text = 0, StandardIcon runs 0-47 over the icon image list, and the 0/1 values of
 * ShowHide, CornerShape and ViewKind match the wallet columns of the SQLite converter.
 */
namespace DBWalletDotNet
{
    /// <summary>The cipher the engine reports in the About box.</summary>
    public enum Encryption
    {
        Aes256,
        Aes256Fips197
    }

    /// <summary>Kind of a card. 0-31 follow the card display table; the kinds above have no entry there.</summary>
    public enum CardKind
    {
        CreditCard = 0, ckCreditCard = 0,
        Bank = 1,
        FreeForm = 2,
        Contact = 3,
        Password = 4, WebSiteLogin = 4,
        Passport = 5,
        Car = 6,
        HealthInsurance = 7,
        SocialSecurity = 8,
        DriversLicense = 9,
        Library = 10,
        Membership = 11,
        CallingCard = 12,
        Voter = 13,
        Insurance = 14,
        Voicemail = 15,
        Clothes = 16,
        GeneralPurpose = 17,
        Notes = 18, Note = 18,
        SerialNumber = 19,
        CustomPicture = 20,
        CombinationLock = 21,
        License = 22,
        WebSite = 23, WebAddress = 23,
        Prescription = 24,
        Identification = 25, Identity_STN_DLN = 25, ckIdentity = 25,
        Emergency = 26,
        LensPrescription = 27,
        ContactLensPrescription = 28,
        Cellphone = 29,
        Email = 30,
        InternetServiceProvider = 31,
        Shortcut = 32,
        Inert = 33,
        MasterPasswordProtected = 34,
        EmergencyResetCard = 35,
        Line = 36,
        FlexCard = 37,
        CloudLogin = 38,
        PIN_CARD = 39,
        SIMPLE_DENKA_CARD = 40
    }

    /// <summary>Kind of a field: decides how its value is shown and edited.</summary>
    public enum FieldKind
    {
        Text = 0,
        Phone = 1, PhoneNumber = 1,
        Email = 2, EMail = 2,
        Address = 3,
        Number = 4, NumericIntOrDecimal = 4,
        Hidden = 5, HardToRemember = 5,
        Note = 6, LongText = 6,
        Url = 7, URL = 7, WebLogin = 7, AutoLogin = 7,
        UserName = 8, AutoId = 8,
        Password = 9, HardToGuess = 9, AutoPassword = 9,
        Pin = 10,
        Date = 11, fkDateEdit = 11, DateTime = 11,
        Icon = 12, Image = 12,
        Link = 13, Browser = 13
    }

    /// <summary>Show or hide setting of a card part. DoNotShow stays apart from Hide.</summary>
    public enum ShowHide
    {
        Hide = 0, Never = 0,
        Show = 1, Always = 1,
        DoNotShow = 2
    }

    /// <summary>How a card is viewed; Cloud selects the flex view.</summary>
    public enum ViewKind
    {
        Flex = 0, Cloud = 0,
        Packed = 1, Plain = 1, Wallet = 1,
        Grid = 2, Translated = 2,
        Always = 3
    }

    /// <summary>Corners of a card.</summary>
    public enum CornerShape
    {
        Round = 0, Rounded = 0, RoundedCorner = 0,
        Square = 1, Edgy = 1
    }

    /// <summary>The built-in icons, in the order of the icon image list (0-47).</summary>
    public enum StandardIcon
    {
        Wallet = 0,
        Category = 1, Folder = 1, One = 1,
        Card = 2, ShortcutCard = 2,
        CreditCards, Money, FreeForm, Contact, Passwords, Passport, Car, Health, SocialSecurity,
        DriversLicense, Library, Membership, CallingCard, Voting, Insurance, Phone, Clothes,
        GeneralPurpose, Notes, SerialNumber, Pictures, Visa, MasterCard, Finances, Travel,
        Government, Important, Buildings,
        Web = 31, CommonOnlineLogin = 31,
        CombinationLock = 32,
        Software = 33, License = 33,
        Personal, Work, LensPrescription, Info, Prescription, Identification, Computer,
        MobilePhone, AmericanExpress, Euro, Pound, Star, iPhone,
        iPod = 47, LastIcon = 47
    }

    /// <summary>Where the picture of a card is drawn.</summary>
    public enum ImagePosition
    {
        None = 0, Left, Right, Top, Bottom, Overlay, TopLeft, TopRight, BottomLeft, BottomRight,
        Fill, Tiled = Fill, Stretched
    }

    /// <summary>The two attachment slots of a card: the attached file and the card picture.</summary>
    public enum FileAttachmentSlot
    {
        PasswordStorePath = 0, Primary = 0,
        Icon = 1, Secondary = 1, CardLogo = 1, Image1 = 1, TrunkImage = 1
    }

    /// <summary>What a slot holds: nothing, a path to an outside file, or an embedded file.</summary>
    public enum FileAttachmentKind
    {
        None = 0, NoAttachment = 0,
        File = 1, LinkedFile = 1,
        EmbeddedFile = 2, Embed = 2, Image = 2
    }

    /// <summary>How the picture of a card is used.</summary>
    public enum CardAppearanceType
    {
        Standard = 0, Plain = 0, MyPicture = 0,
        Legacy = 1, Image = 1
    }

    /// <summary>How a card picture is scaled down.</summary>
    public enum CardDownScalingType
    {
        None = 0, NoScaling = 0,
        Quarter = 1, ScaleThumbnails = 1,
        Half = 2, ScaleZoom = 2,
        Proportional = 3,
        KeepProportions = 4
    }

    /// <summary>Whether a card or category shows a standard or a custom icon.</summary>
    public enum IconKind
    {
        StandardIcon = 0, Standard = 0,
        CustomIcon = 1
    }

    /// <summary>Kind of a new category.</summary>
    public enum CategoryKind
    {
        Regular
    }

    /// <summary>Why the template wallet should be deleted and made anew.</summary>
    public enum DeleteTemplateReason
    {
        InvalidFile,
        FutureVersion,
        Empty
    }

    /// <summary>Asks for the password of a wallet; returns null when the user cancels.</summary>
    public delegate string ProvidePassword(string filePath, string hint, int numFailedAttempts);

    /// <summary>Asks whether the template wallet may be deleted and made anew.</summary>
    public delegate bool DeleteTemplate(DeleteTemplateReason reason);
}
