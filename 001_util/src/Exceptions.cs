using System;

namespace util;

public static class Exceptions
{
    /// <summary>
    /// A query that returned nothing where a result was expected.
    /// </summary>
    public class EmptyResultException : Exception
    {
        public EmptyResultException() : base("Empty result") {}
        public EmptyResultException(string msg) : base(msg) {}
    }
}
