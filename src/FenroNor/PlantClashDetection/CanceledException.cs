/*
 * Exception subclass with no data of its own, told apart from other exceptions only by its type.
 * The protected serialization constructor works with the Serializable attribute so that instances
 * can be serialized and restored.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;

namespace FenroNor.PlantClashDetection
{
    [System.Serializable()]
    public class CanceledException : System.Exception
    {
        public CanceledException()
            : base()
        {
        }

        public CanceledException(string message)
            : base(message)
        {
        }

        public CanceledException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        protected CanceledException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

    }
}
