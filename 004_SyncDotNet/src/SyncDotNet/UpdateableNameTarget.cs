/*
 * A target whose name the user can change after it has been set up (BlackBerry and cloud targets).
 */
using System;

namespace SyncDotNet
{
    public abstract class UpdateableNameTarget : Target
    {
        protected UpdateableNameTarget()
        {
        }

        protected UpdateableNameTarget(String name, String location)
            : base(name, location)
        {
        }
    }
}
