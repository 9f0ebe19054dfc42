/*
 * Hands out a new ErrorSchemeHandler per Create call and names the "error" scheme.
 */
using CefSharp;

namespace JalvoRio.AwesomiumContainer {
  class ErrorSchemeHandlerFactory : ISchemeHandlerFactory {
    public const string SchemeName = "error";
    
    public ISchemeHandler Create() {
      return new ErrorSchemeHandler();
    }
  }
}
