/*
 * Exception with no fields of its own, created empty or rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace SyncInternal
{
   [Serializable]
   internal class SyncException : Exception
   {
      /// <summary>
      /// The base constructor restores the message and the inner exception from info.
      /// </summary>
      protected SyncException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
      }

      public SyncException()
      {
      }
   }
}
