/*
 * Serializable exception type offering the usual message, inner-exception and deserialization
 * constructors, along with a fixed message text for nested failures.
 */
using System;
using System.Runtime.Serialization;

namespace CppModuleExceptions
{
    [Serializable]
    internal class NestedModuleException : Exception
    {
        /// <summary>
        /// Ends with a newline, so text can follow it directly.
        /// </summary>
        public const string NestedExceptionMessage = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected NestedModuleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public NestedModuleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public NestedModuleException(string message)
            : base(message)
        {
        }
    }
}
