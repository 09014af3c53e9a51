/*
 * The program's company and copyright sign, which the About box shows as "Copyright {0} {1}".
 * The company is the one the help folder is named after (NAIboCWO2UxrObq9ugb.Utilities.GetHelpFolderPath).
 */
using System.Reflection;

[assembly: AssemblyCompany("Fabrikam Labs")]
[assembly: AssemblyCopyright("©")]
