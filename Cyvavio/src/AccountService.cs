/*
 * Connects callers to an engine through a message dispatcher. Each request method builds a
 * ToEngineMessage with one field set and sends it, and the replies arrive later as
 * FromEngineMessage callbacks. Initialize registers one private handler per reply tag; each
 * handler logs the reply and passes the matching payload to its public event. Only the
 * account-updated reply changes state here: it copies the payload into the cached AccountData and
 * marks the pending data request as finished. The request methods return nothing, so results reach
 * callers only through the events, and listeners should be attached before a request is sent.
 */
using Cyvavio.DriveEngine.ExternalInterface;

public class AccountService : Cyvavio.IService
{
  /// <summary>
  /// Raised after the cached account has been overwritten from an account-updated reply. It carries
  /// no payload, so listeners read the new values through GetCurrentAccount.
  /// </summary>
  public event System.Action OnAccountDataUpdated;

  public event System.Action<Cyvavio.DriveEngine.ExternalInterface.AccountCreatedCallback> OnAccountCreationCallback;
  public event System.Action<Cyvavio.DriveEngine.ExternalInterface.AccountLoginCallback> OnAccountLoginCallback;
  public event System.Action<Cyvavio.DriveEngine.ExternalInterface.AccountLogoutCallback> OnAccountLogoutCallback;
  /// <summary>
  /// Carries the success flag and the reply's error code.
  /// </summary>
  public event System.Action<bool,int> OnForgotPasswordCallback;
  /// <summary>
  /// Carries the name that was checked, whether it is available, and whether the check itself
  /// succeeded.
  /// </summary>
  public event System.Action<string, bool, bool> OnNameAvailabilitycallback;
  public event System.Action<Cyvavio.DriveEngine.ExternalInterface.SavedAccount[]> OnSavedAccountsCallback;
  public event System.Action<string[]> OnNameSuggestionsCallback;
  public event System.Action<Cyvavio.DriveEngine.ExternalInterface.AccountPatchedCallback> OnAccountPatchedCallback;

  /// <summary>
  /// Created in the constructor and refilled in place by HandleAccountUpdatedCallback, so any
  /// reference returned by GetCurrentAccount sees later updates.
  /// </summary>
  private AccountData CurrentAccount;
  /// <summary>
  /// Created on the first call to GetCurrentAccountCreationData and never filled by this class.
  /// CreateAccount takes its data as an argument rather than reading this field.
  /// </summary>
  private AccountCreationData CurrentAccountCreationData;

  /// <summary>
  /// Set to false by RequestAccountData and to true at the end of HandleAccountUpdatedCallback. Any
  /// account-updated reply sets it to true, whether or not a request was made.
  /// </summary>
  public bool IsDataRequestCompleted;

  public bool CameFromProfile;


  public AccountService()
  {
    CurrentAccount = new AccountData();
  }

  /// <summary>
  /// Must run before replies are expected, because the handlers below are reached only through
  /// these subscriptions.
  /// </summary>
  public void Initialize()
  {
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.accountCreatedCallback, this, HandleAccountCreatedCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.accountUpdatedCallback, this, HandleAccountUpdatedCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.nameAvailabilityCallback, this, HandleNameAvailabilityCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.accountLoginCallback, this, HandleAccountLoginCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.accountLogoutCallback, this, HandleAccountLogoutCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.savedDriversCallback, this, HandleSavedDriversCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.nameSuggestionsCallback, this, HandleNameSuggestionsCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.accountPatchedCallback, this, HandleAccountPatchedCallback);
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.forgotPasswordCallback, this, HandleForgotPasswordCallback);

  }

  /// <summary>
  /// Recreates the account only if the field is null, so callers always get a non-null instance.
  /// Until then, every call returns the same object.
  /// </summary>
  public AccountData GetCurrentAccount()
  {
    if (CurrentAccount == null)
    {
      CurrentAccount = new AccountData();
    }
    return CurrentAccount;
  }

  public AccountCreationData GetCurrentAccountCreationData()
  {
    if (CurrentAccountCreationData == null)
    {
      CurrentAccountCreationData = new AccountCreationData();
    }
    return CurrentAccountCreationData;
  }

  /// <summary>
  /// The answer comes back through OnNameAvailabilitycallback, not as a return value.
  /// </summary>
  public void CheckNameAvailability(string name)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.checkName = new CheckName(name);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void CreateAccount(AccountCreationData data)
  {
    ToEngineMessage message = new ToEngineMessage();
    // Uses the invariant culture so the digits do not depend on the device locale; for example, a
    // DOB of 5 March 1990 becomes "1990-03-05".
    string dateOfBirth = data.DOB.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
    message.createAccount = new CreateAccount(data.DriverName, data.Password, dateOfBirth, data.Email, data.ProfileId, data.migrateGuestAccount, data.signupForMailingList);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void ForgotPassword(string email)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.forgotPassword = new ForgotPassword(email);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void GetSavedDrivers()
  {
    ToEngineMessage message = new ToEngineMessage();
    // This request takes no arguments, so an empty CLAD.Void marks which request it is. The list
    // comes back through OnSavedAccountsCallback.
    message.getSavedDrivers = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void LoginWithUserId(string userId)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.loginWithUserId = new LoginWithUserId(userId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void LoginWithUsernameAndPassword(string userName, string password)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.loginWithUsernamePassword = new LoginWithUsernamePassword(userName, password);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void VerifyUsernameAndPassword(string userName, string password)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.verifyUsernamePassword = new VerifyUsernamePassword(userName, password);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void Logout(string userId, bool deleteRelated)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.logout = new Logout(userId, deleteRelated);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void SyncProfileData(string userId)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.syncProfileData = new SyncProfileData(userId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void RequestAccountData(string userId)
  {
    // Cleared before sending, so a caller polling the flag waits for the reply to this request
    // instead of seeing an earlier completion.
    IsDataRequestCompleted = false;
    ToEngineMessage message = new ToEngineMessage();
    message.requestAccountData = new RequestAccountData(userId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Every field is always sent; any omitted argument goes out as an empty string, not null.
  /// </summary>
  public void UpdateAccountData(string driverName = "", string email = "", string password = "")
  {
    ToEngineMessage message = new ToEngineMessage();
    message.updateAccount = new UpdateAccount();
    message.updateAccount.driverName = driverName;
    message.updateAccount.email = email;
    message.updateAccount.password = password;
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void SetDateOfBirth(string dateOfBirth)
  {
    // Unlike CreateAccount, this method sends the date string exactly as given, with no
    // formatting.
    ToEngineMessage message = new ToEngineMessage();
    message.setDateOfBirth = new SetDateOfBirth();
    message.setDateOfBirth.dateOfBirth = dateOfBirth;
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void ResendActivationEmail(string userId)
  {
    ToEngineMessage message = new ToEngineMessage();
    message.resendActivationEmail = new ResendActivationEmail(userId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  private void HandleAccountCreatedCallback(FromEngineMessage message)
  {
    DAS.Debug("AccountService::HandleAccountCreatedCallback", "success: " + message.accountCreatedCallback.success + " code: " + message.accountCreatedCallback.errorCode);
    // The null check avoids a NullReferenceException when no listener is attached; the same
    // pattern guards every event raised below.
    if (OnAccountCreationCallback != null)
    {
      OnAccountCreationCallback(message.accountCreatedCallback);
    }
  }

  private void HandleAccountLoginCallback(FromEngineMessage message)
  {
    DAS.Debug("AccountService::HandleAccountLoginCallback", "success: " + message.accountLoginCallback.success + " code: " + message.accountLoginCallback.errorCode);
    if (OnAccountLoginCallback != null)
    {
      OnAccountLoginCallback(message.accountLoginCallback);
    }
  }

  private void HandleAccountLogoutCallback(FromEngineMessage message)
  {
    DAS.Debug("AccountService::HandleAccountLogoutCallback", "success: " + message.accountLogoutCallback.success);
    if (OnAccountLogoutCallback != null)
    {
      OnAccountLogoutCallback(message.accountLogoutCallback);
    }
  }

  private void HandleAccountUpdatedCallback(FromEngineMessage message)
  {
    bool TEMP_BOOL_TO_POP_CSHARP = true;
    AccountUpdatedCallback callback = message.accountUpdatedCallback;

    // Makes sure the target is non-null, so the assignments below fill the shared instance instead
    // of replacing it.
    CurrentAccount = GetCurrentAccount();
    CurrentAccount.UserId = callback.userId;
    CurrentAccount.ProfileId = callback.profileId;
    CurrentAccount.UserName = callback.userName;
    CurrentAccount.Email = callback.email;
    CurrentAccount.IsEmailVerified = callback.isEmailVerified == TEMP_BOOL_TO_POP_CSHARP;
    CurrentAccount.ConnectionState = callback.connectionState;
    CurrentAccount.Status = callback.status;
    CurrentAccount.SetDateOfBirth(callback.dateOfBirth);
    CurrentAccount.IsSynced = callback.isSynced;

    DAS.Debug("AccountService::HandleAccountUpdatedCallback", CurrentAccount.ToString());

    // Listeners run before the flag below is set, so inside OnAccountDataUpdated,
    // IsDataRequestCompleted still reads false if a request was pending.
    if (OnAccountDataUpdated != null)
    {
      OnAccountDataUpdated();
    }

    //Requests are now complete
    IsDataRequestCompleted = true;
  }

  private void HandleForgotPasswordCallback(FromEngineMessage message)
  {
    DAS.Info("AccountService.HandleForgorPasswordCallback", "success: " + ((message.forgotPasswordCallback.success) ? ("true") : ("false")) + " code: " + message.forgotPasswordCallback.errorCode);
    if (OnForgotPasswordCallback != null)
    {
      // Listeners get the error code widened to an int.
      OnForgotPasswordCallback(message.forgotPasswordCallback.success, message.forgotPasswordCallback.errorCode);
    }
  }

  private void HandleNameAvailabilityCallback(FromEngineMessage message)
  {
    DAS.Debug("AccountService::HandleNameAvailabilityCallback", "Name: " + message.nameAvailabilityCallback.name + " availability: " + message.nameAvailabilityCallback.available);
    if (OnNameAvailabilitycallback != null)
    {
      // The name is passed back so a listener can match each answer to the name it asked about.
      OnNameAvailabilitycallback(message.nameAvailabilityCallback.name, message.nameAvailabilityCallback.available, message.nameAvailabilityCallback.success);
    }
  }

  private void HandleSavedDriversCallback(FromEngineMessage message)
  {
    // The array is forwarded exactly as received and, unlike most handlers here, is not logged.
    SavedAccount[] savedAccounts = message.savedDriversCallback.savedAccounts;

    if (OnSavedAccountsCallback != null)
    {
      OnSavedAccountsCallback(savedAccounts);
    }
  }

  private void HandleNameSuggestionsCallback(FromEngineMessage message)
  {
    string[] names = message.nameSuggestionsCallback.suggestedNames;
    DAS.Debug("AccountService::HandleNameSuggestionsCallback", "suggestedNames size: " + names.Length);
    if (OnNameSuggestionsCallback != null)
    {
      OnNameSuggestionsCallback(names);
    }
  }

  private void HandleAccountPatchedCallback(FromEngineMessage message)
  {
    // Forwards the payload without logging it.
    if (OnAccountPatchedCallback != null)
    {
      OnAccountPatchedCallback(message.accountPatchedCallback);
    }
  }
}
