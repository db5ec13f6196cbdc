/*
 * Describes a player account as status, session state, identity fields and a birth date. Login
 * requires both an "active" status and a valid session. The birth date is set only through
 * SetDateOfBirth, which records whether parsing succeeded. IsUnder13 relies on that record, so it
 * treats an account with no usable date as under 13.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using Cyvavio.DriveEngine.ExternalInterface;

public class AccountData {
  public static readonly string ACCOUNT_STATUS_ACTIVE_KEY = "active";
  public static readonly string ACCOUNT_STATUS_DELETED_KEY = "deleted";
  public static readonly string ACCOUNT_STATUS_PURGED_KEY = "purged";
  public static readonly string ACCOUNT_STATUS_GUEST_KEY = "guest";

  public string                        UserId;
  public string                        ProfileId;
  public string                        UserName;
  public string                        Email;
  public bool                          IsEmailVerified;
  public ProfileAccountConnectionState ConnectionState;
  public string                        Status;
  public DateTime                      DateOfBirth;
  public bool                          IsSynced;
  /// <summary>
  /// Left at its default of false by the constructor and set only by SetDateOfBirth.
  /// </summary>
  private bool _IsDateOfBirthAssigned;

  public AccountData() {
    UserId = string.Empty;
    ProfileId = string.Empty;
    UserName = string.Empty;
    Email = string.Empty;
    IsEmailVerified = false;
    // New instances start as a guest with an invalid session, so IsLoggedIn is false until both of
    // these change.
    ConnectionState = ProfileAccountConnectionState.ProfileAccountConnectionStateInvalidSession;
    Status = ACCOUNT_STATUS_GUEST_KEY;
    DateOfBirth = new DateTime();
    IsSynced = false;
  }

  public bool IsLoggedIn()
  {
    return Status == ACCOUNT_STATUS_ACTIVE_KEY && ConnectionState == ProfileAccountConnectionState.ProfileAccountConnectionStateValidSession;
  }

  public bool IsUnder13()
  {
    // An account whose birth date never parsed is treated as under 13.
    if(_IsDateOfBirthAssigned == false)
    {
      return true;
    }
    return ( DateTime.Now < DateOfBirth.AddYears(13) );
  }

  public void SetDateOfBirth(string dobString)
  {
    // Parsing uses the invariant culture, so the result does not depend on the device's regional
    // settings.
    DateTime date;
    //format yyyy-mm-dd
    if(DateTime.TryParse(dobString, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
    {
      _IsDateOfBirthAssigned = true;
      DateOfBirth = date;
    }
    else
    {
      // A failed parse also discards any earlier valid date, so IsUnder13 reverts to true.
      _IsDateOfBirthAssigned = false;
      DateOfBirth = new DateTime();
    }
  }

  /// <summary>
  /// Builds a one-line summary that leaves out ProfileId and the assigned-date flag.
  /// </summary>
  public override string ToString()
  {
    StringBuilder retStr = new StringBuilder();

    retStr.Append("AccountData ToString");
    retStr.Append(" UserId: " + UserId);
    retStr.Append(" UserName: " + UserName);
    retStr.Append(" Email: " + Email);
    retStr.Append(" EmailIsVerified: " + IsEmailVerified);
    retStr.Append(" ProfileAccountConnectionState: " + ConnectionState);
    retStr.Append(" Status: " + Status);
    retStr.Append(" DOB: " + DateOfBirth.ToString());
    retStr.Append(" IsSynced: " + IsSynced);

    return retStr.ToString();
  }
}
