/*
 * Declares an exception type for history read failures, carrying no message.
 */
using System;

namespace Preview
{
    class HistoryReadException : Exception
    {
        public HistoryReadException()
        { }
    }
}
