/*
 * Declares a configuration error base and four subclasses. Each subclass adds no state and only
 * forwards its four standard constructors, so a handler tells them apart by type alone.
 */
using System;
using System.Runtime.Serialization;

namespace talraNex.Exceptions
{
    /// <summary>
    /// Base of the errors in the sign-in or connection settings, so callers can catch them
    /// together.
    /// </summary>
    [Serializable]
    public class InvalidConfigurationException : Exception
    {
        /// <summary>
        /// The parameterless form leaves the message to the Exception default.
        /// </summary>
        public InvalidConfigurationException()
        {
        }

        public InvalidConfigurationException(string message) : base(message)
        {
        }

        public InvalidConfigurationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used by the runtime to deserialize this Serializable type; subclasses chain their own
        /// serialization constructors to it.
        /// </summary>
        protected InvalidConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Derives from InvalidConfigurationException, so a catch on the base also catches it.
    /// </summary>
    [Serializable]
    public class InvalidClientIdException : InvalidConfigurationException
    {
        public InvalidClientIdException()
        {
        }

        public InvalidClientIdException(string message) : base(message)
        {
        }

        public InvalidClientIdException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidClientIdException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Same shape as its siblings; its message and cause go straight to the base.
    /// </summary>
    [Serializable]
    public class InvalidScopesException : InvalidConfigurationException
    {
        public InvalidScopesException()
        {
        }

        public InvalidScopesException(string message) : base(message)
        {
        }

        public InvalidScopesException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidScopesException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Another leaf of the configuration family with pass-through constructors only.
    /// </summary>
    [Serializable]
    public class InvalidTenantIdException : InvalidConfigurationException
    {
        public InvalidTenantIdException()
        {
        }

        public InvalidTenantIdException(string message) : base(message)
        {
        }

        public InvalidTenantIdException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidTenantIdException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Last configuration subclass; like the others, it is told apart only by its type.
    /// </summary>
    [Serializable]
    public class InvalidTokenCachePathException : InvalidConfigurationException
    {
        public InvalidTokenCachePathException()
        {
        }

        public InvalidTokenCachePathException(string message) : base(message)
        {
        }

        public InvalidTokenCachePathException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidTokenCachePathException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
