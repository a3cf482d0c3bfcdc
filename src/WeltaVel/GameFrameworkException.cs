/*
 * Framework-specific exception type that adds nothing to Exception; its four constructors forward
 * the message, the inner exception or the serialization data straight to the base class.
 */
using System;
using System.Runtime.Serialization;


namespace WeltaVel
{
    [Serializable]
    public class GameFrameworkException : Exception
    {
        public GameFrameworkException()
            : base()
        {
        }

        public GameFrameworkException(string message)
            : base(message)
        {
        }

        public GameFrameworkException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected GameFrameworkException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
