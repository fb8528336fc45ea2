/*
 * Carries a failed HTTP reply's reason phrase as its message and its status code for callers to
 * branch on.
 */
using System;
using System.Net;

namespace iRecycle.APICalls.Common
{
    public class APICallException : Exception
    {
        public HttpStatusCode StatusCode { get; set; }

        public APICallException(string message) : base(message)
        {
        }
    }
}
