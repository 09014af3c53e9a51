/*
 * The Windows shell's default-program registry (IApplicationAssociationRegistration), through
 * which the browser launchers ask which program handles http addresses. Only the first method of
 * the interface is declared, as that is the only one called. ApplicationAssociationRegistration
 * makes the shell's object on Windows and passes the question on; where there is no Windows shell
 * (the program running under Mono elsewhere) it answers that no default is known, and the
 * launchers then open the address in the system's default browser.
 */
using System;
using System.Runtime.InteropServices;

namespace eWallet
{
    /// <summary>
    /// The kind of association asked about.
    /// </summary>
    internal enum ASSOCIATIONTYPE
    {
        AT_URLPROTOCOL = 1
    }

    /// <summary>
    /// Whose setting is asked about; AL_EFFECTIVE is the one that applies to the current user.
    /// </summary>
    internal enum ASSOCIATIONLEVEL
    {
        AL_EFFECTIVE = 1
    }

    [ComImport]
    [Guid("4e530b0a-e611-4c77-a3ac-9031d022281b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IApplicationAssociationRegistration
    {
        /// <summary>
        /// Returns the ProgID that handles the query (for example "http"); the shell throws a
        /// COMException when there is none.
        /// </summary>
        void QueryCurrentDefault([MarshalAs(UnmanagedType.LPWStr)] string pszQuery,
                                 ASSOCIATIONTYPE atQueryType,
                                 ASSOCIATIONLEVEL alQueryLevel,
                                 [MarshalAs(UnmanagedType.LPWStr)] out string ppszAssociation);
    }

    /// <summary>
    /// The shell's registry of default programs, or, without a Windows shell, one that knows none.
    /// </summary>
    internal class ApplicationAssociationRegistration : IApplicationAssociationRegistration
    {
        /// <summary>
        /// The class id of the shell's object.
        /// </summary>
        private static readonly Guid ShellClassId = new Guid("591209c7-767b-42b2-9fba-44ee4615f2c7");

        /// <summary>
        /// Asks the shell; without one, association is null.
        /// </summary>
        public void QueryCurrentDefault(string pszQuery, ASSOCIATIONTYPE atQueryType, ASSOCIATIONLEVEL alQueryLevel, out string ppszAssociation)
        {
            IApplicationAssociationRegistration shell = CreateShellObject();
            if (shell == null)
            {
                ppszAssociation = null;
                return;
            }

            try
            {
                shell.QueryCurrentDefault(pszQuery, atQueryType, alQueryLevel, out ppszAssociation);
            }
            finally
            {
                Marshal.ReleaseComObject(shell);
            }
        }

        private static IApplicationAssociationRegistration CreateShellObject()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return null;
            }

            Type type = Type.GetTypeFromCLSID(ShellClassId, false);
            if (type == null)
            {
                return null;
            }
            return (IApplicationAssociationRegistration)Activator.CreateInstance(type);
        }
    }
}
