/*
 * Exception thrown by XSDCollection.insert when the chosen folder cannot hold schemas.
 */
using System;

namespace NETvalidator
{
    public class XSDException : ApplicationException
    {
        internal XSDException(string message)
            : base(message)
        {

        }
        internal XSDException(string message, Exception inner)
            : base(message, inner)
        {

        }
    }
}
