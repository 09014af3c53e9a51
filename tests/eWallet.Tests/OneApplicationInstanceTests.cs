/*
 * Tests of the single-instance helper: one instance per name, the hand-over of a later start's
 * argument to the running instance, and the name freed again by Dispose.
 */
using System;
using System.Collections.Concurrent;
using CalterioDotNetLibrary;
using Xunit;

namespace eWallet.Tests
{
    /// <summary>
    /// Each test uses a fresh name, so instances created here cannot collide with one another.
    /// </summary>
    public class OneApplicationInstanceTests
    {
        private static string UniqueName()
        {
            // The "N" format gives 32 hex digits with no hyphens, which keeps each name unique per
            // call.
            return "eWallet.Tests." + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void LaterStartHandsItsArgumentToTheRunningInstance()
        {
            string name = UniqueName();
            var received = new BlockingCollection<BringToForegroundEventArgs>();

            using (var first = new OneApplicationInstance(name))
            {
                // The event may arrive on another thread, so it is queued in a blocking collection
                // that the test can wait on.
                first.BringToForeground += (sender, e) => received.Add((BringToForegroundEventArgs)e);
                // False means no instance held the name, so this one now owns it.
                Assert.False(first.BringAlreadyRunningApplicationToForeground(null));

                const string url = "ewalletwpcd://app-vendor.example/authorize?code=123";
                using (var second = new OneApplicationInstance(name))
                {
                    // True means a running instance was found and the argument was handed to it.
                    Assert.True(second.BringAlreadyRunningApplicationToForeground(url));
                }
                using (var third = new OneApplicationInstance(name))
                {
                    Assert.True(third.BringAlreadyRunningApplicationToForeground(null));
                }

                BringToForegroundEventArgs e1, e2;
                // Each take waits up to 5000 ms; the url then null order shows that the hand-overs
                // arrive in the order of the later starts.
                Assert.True(received.TryTake(out e1, 5000));
                Assert.True(received.TryTake(out e2, 5000));
                Assert.Equal(url, e1.Argument);
                Assert.Null(e2.Argument);
            }
        }

        [Fact]
        public void OtherNamesAreIndependentAndDisposeFreesTheName()
        {
            string name = UniqueName();

            // A name that only extends another must count as a separate instance, so both calls
            // below return false.
            using (var debugFlags = new OneApplicationInstance(name + "DebugFlags"))
            {
                var first = new OneApplicationInstance(name);
                Assert.False(first.BringAlreadyRunningApplicationToForeground(null));
                Assert.False(debugFlags.BringAlreadyRunningApplicationToForeground(null));
                // After Dispose the name is free, so next claims it (false) and later finds next
                // running (true).
                first.Dispose();

                using (var next = new OneApplicationInstance(name))
                {
                    Assert.False(next.BringAlreadyRunningApplicationToForeground(null));
                    using (var later = new OneApplicationInstance(name))
                    {
                        Assert.True(later.BringAlreadyRunningApplicationToForeground(null));
                    }
                }
            }
        }
    }
}
