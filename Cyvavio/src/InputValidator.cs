using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The account screens' input checks and the colours their status texts take. An e-mail address is
/// name@domain.tld without spaces; a password has at least kMinPasswordLength characters and is not
/// the driver name it belongs to.
/// </summary>
public static class InputValidator {
  private const int kMinPasswordLength = 6;
  private static readonly Regex kEmail = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

  public static bool IsValidEmail(string email) {
    return !string.IsNullOrEmpty(email) && kEmail.IsMatch(email);
  }

  public static bool IsValidPassword(string password, string driverName) {
    if (string.IsNullOrEmpty(password) || password.Length < kMinPasswordLength) {
      return false;
    }
    return string.IsNullOrEmpty(driverName) || !string.Equals(password, driverName, System.StringComparison.OrdinalIgnoreCase);
  }

  public static Color GetBaseColor() { return Color.white; }
  public static Color GetInvalidColor() { return Color.red; }
  public static Color GetPendingStatusColor() { return Color.yellow; }
  public static Color GetConnectedStatusColor() { return Color.green; }
  public static Color GetNotConnectedColor() { return Color.red; }
}
