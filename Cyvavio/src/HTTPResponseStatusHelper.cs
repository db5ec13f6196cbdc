/// <summary>
/// Determine in a convenient enum the status category of an HTTP status code.
/// </summary>
public static class HTTPResponseStatusHelper {

  /// <summary>
  /// Gets the category of the respons based off the range that the status code falls into.
  /// </summary>
  /// <param name="statusCode">The status code to test.</param>
  public static HTTPStatusCategory GetHTTPStatusCategory(uint statusCode) {
    // Integer division keeps the hundreds digit: 404 gives 4 and 503 gives 5. Codes outside the
    // defined ranges still cast, to unnamed enum values.
    return (HTTPStatusCategory)(statusCode/100);
  }
}
