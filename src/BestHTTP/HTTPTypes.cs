/*
 * Shared types for the HTTP client, spread over several namespaces: request methods, the protocol
 * handler contract, callback signatures for request events and progress, retry causes, and small
 * enums for authentication, forms, logging and statistics queries.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP
{
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

    /// <summary>
    /// Backed by byte, so the seven methods take values 0 to 6 in declared order, and Get is the
    /// default value.
    /// </summary>
    public enum HTTPMethods : byte
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch,
        Merge,
    }

    public interface IProtocol
    {
        bool IsClosed { get; }
        void HandleEvents();
    }

    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    internal enum RetryCauses
    {
        None,
        Reconnect,
        Authenticate,
        ProxyAuthenticate,
    }

    public delegate void SimpleHttpCallback(SimpleHttpResult result, HTTPResponse res, int reqId);

    /// <summary>
    /// Success is 0, so an unset SimpleHttpResult reads as Success.
    /// </summary>
    public enum SimpleHttpResult
    {
        Success,
        FailedForNetwork,
        FailedFor400,
        Abort,
    }

    public enum SupportedProtocols
    {
        Unknown,
        HTTP,
    }
}

namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,
        Basic,
        Digest,
    }
}

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}

namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic,
        UrlEncoded,
        Multipart,
        RawJSon,
    }
}

namespace BestHTTP.Logger
{
    /// <summary>
    /// Values run from All (0) to None (5) in declared order, so a later member always has the
    /// higher byte value.
    /// </summary>
    public enum Loglevels : byte
    {
        All,
        Information,
        Warning,
        Error,
        Exception,
        None,
    }
}

namespace BestHTTP.Statistics
{
    /// <summary>
    /// Connections, Cache and Cookies are single bits and combine with |; for example, Connections
    /// | Cookies is 5. All is 255, every bit of the byte, so (All &amp; flag) != 0 holds for each
    /// of them.
    /// </summary>
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        Connections = 1,
        Cache = 2,
        Cookies = 4,
        All = 255,
    }
}
