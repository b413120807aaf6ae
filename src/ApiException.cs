/*
 * Serializable exception carrying an optional message and inner exception.
 */
using System;

[Serializable]
public class ApiException : Exception
{
    public ApiException(string message = "", Exception inner = null) : base(message, inner)
    {}
}
