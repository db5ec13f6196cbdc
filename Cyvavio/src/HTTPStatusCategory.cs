/// <summary>The class of an HTTP status code: its hundreds digit (2xx success, 4xx client error, ...).</summary>
public enum HTTPStatusCategory : uint {
  Informational = 1,
  Success = 2,
  Redirection = 3,
  ClientError = 4,
  ServerError = 5
}
