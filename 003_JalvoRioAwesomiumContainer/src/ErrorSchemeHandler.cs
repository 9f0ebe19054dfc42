/*
 * Serves an error page, its stylesheet and a loading image from byte arrays built once per
 * handler, keyed by URL path. ProcessRequestAsync looks up the request's path, attaches the bytes
 * and a suffix-based MIME type on a hit, and completes the request either way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using CefSharp;
using JalvoRio.AwesomiumContainer.Properties;

namespace JalvoRio.AwesomiumContainer {
  class ErrorSchemeHandler : ISchemeHandler {
    readonly IDictionary<string, byte[]> resources;

    public ErrorSchemeHandler() {
      this.resources = new Dictionary<string, byte[]>() {
        { "/", Encoding.UTF8.GetBytes(Resources.error)},
        { "/error_style.css", Encoding.UTF8.GetBytes(Resources.error_style) },
        { "/images/loading.gif", (byte[])new ImageConverter().ConvertTo(Resources.loading, typeof(byte[])) }
      };
    }

    public bool ProcessRequestAsync(IRequest request, ISchemeHandlerResponse response, OnRequestCompletedHandler requestCompletedCallback) {
      var uri = new Uri(request.Url);
      var path = uri.AbsolutePath;

      byte[] body;
      // Unknown paths, and bodies of one byte or fewer, get no stream.
      if (resources.TryGetValue(path, out body) && body.Length > 1) {
        response.ResponseStream = new MemoryStream(body);
        response.MimeType = GetMimeType(path);
      }
      // Completion is signalled even on a miss, so no request is left pending.
      requestCompletedCallback();
      return true;
    }

    /// <summary>
    /// Matched by suffix only: "/error_style.css" gives "text/css", while "/" falls through to
    /// "text/html".
    /// </summary>
    string GetMimeType(string fileName) {
      if (fileName.EndsWith(".css")) {
        return "text/css";
      }
      else if (fileName.EndsWith(".js")) {
        return "text/javascript";
      }
      else if(fileName.EndsWith(".png")) {
        return "image/png";
      }
      else if(fileName.EndsWith(".gif")) {
        return "image/gif";
      }
      return "text/html";
    }
  }
}
