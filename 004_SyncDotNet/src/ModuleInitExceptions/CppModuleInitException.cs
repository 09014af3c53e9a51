/*
 * Serializable exception with only parameterless and deserialization constructors, so it carries
 * the default exception message.
 */
using System;
using System.Runtime.Serialization;

namespace ModuleInitExceptions
{
    [Serializable]
    internal class CppModuleInitException : Exception
    {
        protected CppModuleInitException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public CppModuleInitException()
        {
        }
    }
}
