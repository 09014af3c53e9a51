/*
 * Serializable exception type with message and inner-exception constructors, plus a protected
 * constructor used for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace NativeModuleExceptions
{
    [Serializable]
    internal class NativeModuleException : Exception
    {
        protected NativeModuleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public NativeModuleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public NativeModuleException(string message)
            : base(message)
        {
        }
    }
}
