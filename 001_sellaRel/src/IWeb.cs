/*
 * What WebFactory hands out: the maker of web requests, so that a test can put its own in place of
 * the real Web wrapper.
 */
using System;
using System.Net;

namespace sellaRel
{
    public interface IWeb
    {
        WebRequest Create(string requestUriString);

        WebRequest Create(Uri requestUri);
    }
}
