/*
 * Holds the values gathered while signing up a new account; ClearData resets every field to empty,
 * default or false, and IsUnder13 checks the entered birth date against the local clock.
 */
using System;

public class AccountCreationData {
  public string DriverName;
  public DateTime DOB;
  public string    Password;
  public string    Email;
  public string    ProfileId;
  public bool migrateGuestAccount;
  public bool signupForMailingList;
  //don't forget to update ClearData if you add more data

  public AccountCreationData()
  {
  }

  public void ClearData()
  {
    DriverName = string.Empty;
    DOB = new DateTime();
    Password = string.Empty;
    Email = string.Empty;
    ProfileId = string.Empty;
    migrateGuestAccount = false;
    signupForMailingList = false;
  }

  public bool IsUnder13()
  {
    // For example, a DOB of 2015-06-01 gives a cutoff of 2028-06-01, so any earlier moment counts
    // as under 13.
    return ( DateTime.Now < DOB.AddYears(13) );
  }

  public bool IsComplete()
  {
    return true;
  }
}
