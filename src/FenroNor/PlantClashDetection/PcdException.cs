using System;

namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// An error of the clash detection whose message is meant for the user.
    /// </summary>
    [Serializable()]
    public class PcdException : Exception
    {
        public PcdException(string message)
            : base(message)
        {
        }

        public PcdException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected PcdException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
