/*
 * Callback receiving a target with its current and new wallet paths, returning a one-byte bool.
 */
using System.Runtime.InteropServices;

namespace SyncDotNet
{
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool ChangeWalletTargetLinkWalletPath(Target target, string currentWalletPath, string newWalletPath);
}
