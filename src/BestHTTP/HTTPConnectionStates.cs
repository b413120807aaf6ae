/*
 * Lists the states an HTTP connection can pass through, from Initial to Closed, backed by int.
 */
using BestHTTP.Extensions;

namespace BestHTTP
{
    internal enum HTTPConnectionStates : int
    {
        Initial,
        Processing,
        Redirected,
        Upgraded,
        WaitForProtocolShutdown,
        WaitForRecycle,
        Free,
        AbortRequested,
        TimedOut,
        Closed
    }

}
