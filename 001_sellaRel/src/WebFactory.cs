/*
 * Hands out one shared IWeb that creates web requests, so tests can substitute their own. GetWeb
 * creates the real Web wrapper on first use unless OverrideForTesting has already installed
 * another. The choice lives in one static field for the whole process.
 */
using System;
using System.IO;
using System.Net;

namespace sellaRel
{
    //this is useful for unit testing - allows overriding of the call to get a file from the web
    public static class WebFactory
    {
        private static IWeb _web;

        public static void OverrideForTesting(IWeb web)
        {
            _web = web;
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public static IWeb GetWeb()
        {
            if (_web == null)
                _web = new Web();

            return _web;
        }
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class Web : IWeb
    {
        public WebRequest Create(string requestUriString)
        {
            return WebRequest.Create(requestUriString);
        }

        public WebRequest Create(Uri requestUri)
        {
            return WebRequest.Create(requestUri);
        }
    }
}
