/*
 * Holds one command headed for the engine as a tagged union: the object field `_state` carries the
 * payload, and `_tag` records which named member that payload belongs to. Each property setter
 * stores its value in `_state` and sets `_tag` to its own member, or to INVALID when given null.
 * So assigning any member discards whichever member was held before. Each getter compares `_tag`
 * with its own member first and throws InvalidOperationException on a mismatch; only then does it
 * cast `_state` to the member's type. A reader must therefore know the current tag before reading
 * a member, and only one getter can succeed at a time.
 */
using CLAD;

namespace Cyvavio
{
  namespace DriveEngine
  {
    namespace ExternalInterface
    {
      public partial class ToEngineMessage
      {
        /// <summary>
        /// First of the union's members. Like every property after it, it has no field of its own
        /// and works through the shared pair `_tag` and `_state`. It holds a value only while
        /// `_tag` equals Tag.forgotPassword, and assigning it a ForgotPassword instance makes it
        /// the one live member.
        /// </summary>
        public ForgotPassword forgotPassword
        {
          // On the read path the tag test runs before the cast. A wrong read therefore ends in an
          // InvalidOperationException with a readable message, rather than an InvalidCastException
          // from a mismatched type or a null quietly returned from an emptied union.
          get
          {
            // The test compares only the stored tag; the object in `_state` is never type-tested
            // here. Correct reads therefore depend on the setters always writing the tag and the
            // payload together.
            if (_tag != ToEngineMessage.Tag.forgotPassword)
            {
              // The {0} slot receives the text of the current tag, not the CLR type of `_state`.
              // For example, after `loginWithUserId = x`, reading forgotPassword reports
              // loginWithUserId. The cast to object selects the string.Format(string, object)
              // overload for that single argument.
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"forgotPassword\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            // This line runs only when the tags match. The matching setter stored a
            // ForgotPassword, and a null assignment would have switched the tag to INVALID. So, as
            // long as `_state` is changed only through these setters, the cast returns the
            // non-null instance that was assigned.
            return (ForgotPassword) _state;
          }
          // This write path is shared by every member. One assignment both selects the member and
          // replaces the payload, so no separate step clears the previous member first.
          set
          {
            // Null is how the union is emptied. After `forgotPassword = null`, `_tag` is INVALID
            // and every getter in the class throws, this one included, until some member receives
            // a non-null value.
            _tag = (value != null) ? ToEngineMessage.Tag.forgotPassword : ToEngineMessage.Tag.INVALID;
            // `_state` is overwritten whether or not the value is null, so the previous member's
            // payload is dropped either way. For example, holding loginWithUserId and then
            // assigning `forgotPassword = null` leaves the tag INVALID and `_state` null.
            _state = value;
          }
        }
        /// <summary>
        /// This is the first of several members typed CLAD.Void. Because they share one type, the
        /// object in `_state` cannot tell them apart, and only `_tag` distinguishes getSavedDrivers
        /// from requestStore, requestCart and the other Void members further down.
        /// </summary>
        public CLAD.Void getSavedDrivers
        {
          get
          {
            // This tag test is what keeps a Void value stored through another member from being
            // read here. Without it, the cast on the return line would accept any stored CLAD.Void
            // and hand it back under the wrong member name.
            if (_tag != ToEngineMessage.Tag.getSavedDrivers)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"getSavedDrivers\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            // The cast to CLAD.Void succeeds for a payload set through any Void member, so the
            // check just above is the only thing that ties this read to getSavedDrivers.
            return (CLAD.Void) _state;
          }
          set
          {
            // Any non-null CLAD.Void selects this member. The same instance could equally be
            // stored under any other Void member, and the tag written here is the only record of
            // which one was meant.
            _tag = (value != null) ? ToEngineMessage.Tag.getSavedDrivers : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// Switching members needs no reset. If getSavedDrivers was held, assigning this property
        /// moves `_tag` to loginWithUserId, and a later read of getSavedDrivers throws.
        /// </summary>
        public LoginWithUserId loginWithUserId
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.loginWithUserId)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"loginWithUserId\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            // The payload comes back as the LoginWithUserId that was assigned; its contents were
            // not inspected or changed on the way in.
            return (LoginWithUserId) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.loginWithUserId : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// This member and loginWithUserId exclude each other. Both getters compare against the
        /// single `_tag` field, so at most one of them can succeed at any moment.
        /// </summary>
        public LoginWithUsernamePassword loginWithUsernamePassword
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.loginWithUsernamePassword)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"loginWithUsernamePassword\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            // The returned value is whatever LoginWithUsernamePassword was last assigned through
            // this property. An assignment to any other member in between makes the guard above
            // throw instead of reaching this line.
            return (LoginWithUsernamePassword) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.loginWithUsernamePassword : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// Getter and setter treat null differently. Writing null is accepted and empties the
        /// union, but this getter never returns null for values set through these setters, because
        /// null is never stored alongside a matching tag.
        /// </summary>
        public Logout logout
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.logout)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"logout\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            // Reaching this return means `_tag` is logout. The cast is to Logout because that is
            // the only type this property's setter accepts.
            return (Logout) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.logout : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// Every member repeats the same shape: a tag test, a formatted exception and a cast in the
        /// getter, plus a tagged store in the setter. Only the tag and the type differ. A new
        /// member needs its own Tag entry, used consistently in the getter check, the exception
        /// text and the setter.
        /// </summary>
        public SyncProfileData syncProfileData
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.syncProfileData)
            {
              // The member name inside the quoted text is a string literal. Renaming the property
              // does not change this message, so the two have to be kept in step by hand.
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"syncProfileData\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (SyncProfileData) _state;
          }
          set
          {
            // Whether the member becomes live depends only on the value being non-null; the
            // SyncProfileData object's contents are not examined. An instance with default fields
            // therefore still makes syncProfileData the live member.
            _tag = (value != null) ? ToEngineMessage.Tag.syncProfileData : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public RequestAccountData requestAccountData
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestAccountData)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestAccountData\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (RequestAccountData) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestAccountData : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// Assigning the value that is already held is harmless. The tag is rewritten to the same
        /// member and `_state` to the same value, so reads behave exactly as before.
        /// </summary>
        public ResendActivationEmail resendActivationEmail
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.resendActivationEmail)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"resendActivationEmail\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (ResendActivationEmail) _state;
          }
          set
          {
            // Because this ternary picks INVALID for null, an emptied union can never claim to
            // hold resendActivationEmail without a payload.
            _tag = (value != null) ? ToEngineMessage.Tag.resendActivationEmail : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public VerifyUsernamePassword verifyUsernamePassword
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.verifyUsernamePassword)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"verifyUsernamePassword\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (VerifyUsernamePassword) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.verifyUsernamePassword : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// requestStore and requestCart below are both CLAD.Void. After `requestStore = v`, reading
        /// requestCart throws even though `_state` holds a CLAD.Void its cast would accept.
        /// </summary>
        public CLAD.Void requestStore
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestStore)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestStore\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            // Storing a Void here records only the choice of requestStore. Any difference between
            // requestStore and the other Void members lies in the tag alone.
            _tag = (value != null) ? ToEngineMessage.Tag.requestStore : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void requestCart
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestCart)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestCart\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestCart : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// addCartItem and addMultipleCartItems have distinct payload types and distinct tags.
        /// Holding one never makes the other readable, even though both go through the same
        /// `_state` slot.
        /// </summary>
        public AddCartItem addCartItem
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.addCartItem)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"addCartItem\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (AddCartItem) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.addCartItem : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// If an AddCartItem were held and this getter were somehow reached, the cast to
        /// AddMultipleCartItems would fail. The tag test in this getter is what prevents that from
        /// happening.
        /// </summary>
        public AddMultipleCartItems addMultipleCartItems
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.addMultipleCartItems)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"addMultipleCartItems\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (AddMultipleCartItems) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.addMultipleCartItems : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// The setter of this member, like every other one, writes the tag before the payload. The
        /// two assignments are separate statements, so the tag and the payload agree once the
        /// setter has finished.
        /// </summary>
        public SetCartItemQuantity setCartItemQuantity
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.setCartItemQuantity)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"setCartItemQuantity\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (SetCartItemQuantity) _state;
          }
          set
          {
            // A SetCartItemQuantity instance selects this member whatever quantity it carries. The
            // union applies no range check of its own to the payload.
            _tag = (value != null) ? ToEngineMessage.Tag.setCartItemQuantity : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public EmailCart emailCart
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.emailCart)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"emailCart\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (EmailCart) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.emailCart : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// This is another CLAD.Void member. Clearing the union itself is done by assigning null to
        /// any member, not by setting this one, which stores a non-null Void and makes clearCart
        /// live.
        /// </summary>
        public CLAD.Void clearCart
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.clearCart)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"clearCart\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.clearCart : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// Unlike its neighbours, this property and its tag use a capitalised name. The getter
        /// check, the message text and the setter all spell it the same way, and a new reference
        /// has to match that spelling exactly.
        /// </summary>
        public CLAD.Void CheckForDeepLinkMessage
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.CheckForDeepLinkMessage)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"CheckForDeepLinkMessage\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.CheckForDeepLinkMessage : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void fetchCartUrl
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.fetchCartUrl)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"fetchCartUrl\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.fetchCartUrl : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// This is a Void member, so reading it yields only a CLAD.Void. Which request is meant has
        /// to be learned from `_tag`, because the payload type is the same for this member and its
        /// Void neighbours.
        /// </summary>
        public CLAD.Void requestFunnelId
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestFunnelId)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestFunnelId\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestFunnelId : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void requestPaymentCapabilities
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestPaymentCapabilities)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestPaymentCapabilities\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestPaymentCapabilities : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void startApplePay
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.startApplePay)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"startApplePay\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.startApplePay : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public OneClickApplePayCheckout oneClickApplePayCheckout
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.oneClickApplePayCheckout)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"oneClickApplePayCheckout\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (OneClickApplePayCheckout) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.oneClickApplePayCheckout : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void restoreStoreSession
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.restoreStoreSession)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"restoreStoreSession\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.restoreStoreSession : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// The payload type here differs from the Void members around it. Reading requires the tag
        /// requestVirtualRewardsForSku and returns the assigned RequestVirtualRewardsForSku.
        /// </summary>
        public RequestVirtualRewardsForSku requestVirtualRewardsForSku
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestVirtualRewardsForSku)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestVirtualRewardsForSku\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (RequestVirtualRewardsForSku) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestVirtualRewardsForSku : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void wasPurchaseMade
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.wasPurchaseMade)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"wasPurchaseMade\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.wasPurchaseMade : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public RequestPollVRS requestPollVRS
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestPollVRS)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestPollVRS\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (RequestPollVRS) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestPollVRS : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public FakeBuySku fakeBuySku
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.fakeBuySku)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"fakeBuySku\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (FakeBuySku) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.fakeBuySku : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// A run of CLAD.Void members begins here. A single Void instance can be assigned to any of
        /// them, and the getters differ only in which tag they accept. For example, after setting
        /// requestMedalUpdateAll, only requestMedalUpdateAll reads without throwing.
        /// </summary>
        public CLAD.Void requestCommanderUpdateAll
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestCommanderUpdateAll)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestCommanderUpdateAll\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestCommanderUpdateAll : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void requestAchievementUpdateAll
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestAchievementUpdateAll)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestAchievementUpdateAll\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestAchievementUpdateAll : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void requestGameItemUpdateAll
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestGameItemUpdateAll)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestGameItemUpdateAll\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestGameItemUpdateAll : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void requestGameUpgradeUpdateAll
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestGameUpgradeUpdateAll)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestGameUpgradeUpdateAll\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestGameUpgradeUpdateAll : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// Anything that needs to know which of these Void members is held must look at `_tag`,
        /// since `_state` has the type CLAD.Void for every one of them.
        /// </summary>
        public CLAD.Void requestGameLootDropsUpdateAll
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestGameLootDropsUpdateAll)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestGameLootDropsUpdateAll\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestGameLootDropsUpdateAll : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void requestMedalUpdateAll
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestMedalUpdateAll)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestMedalUpdateAll\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestMedalUpdateAll : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void requestGameAvatarMetaDataUpdateAll
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestGameAvatarMetaDataUpdateAll)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestGameAvatarMetaDataUpdateAll\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestGameAvatarMetaDataUpdateAll : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void requestGameTypeUpdateAll
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestGameTypeUpdateAll)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestGameTypeUpdateAll\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestGameTypeUpdateAll : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void requestVehicleTypeUpdateAll
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestVehicleTypeUpdateAll)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestVehicleTypeUpdateAll\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestVehicleTypeUpdateAll : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void requestMapFileUpdateAll
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestMapFileUpdateAll)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestMapFileUpdateAll\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestMapFileUpdateAll : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// The payload type is written out with its full namespace path instead of being found by
        /// unqualified lookup through ExternalInterface and its enclosing namespaces.
        /// </summary>
        public Cyvavio.DriveEngine.EmotionService.CommanderEmotion commanderEmotion
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.commanderEmotion)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"commanderEmotion\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            // This cast uses the same full path as the property type, so the getter returns
            // exactly the CommanderEmotion type the setter accepted.
            return (Cyvavio.DriveEngine.EmotionService.CommanderEmotion) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.commanderEmotion : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// vehicleEmotion has its own tag separate from commanderEmotion. Assigning one of these
        /// emotion members discards any other one held before it, just as with the other members.
        /// </summary>
        public Cyvavio.DriveEngine.EmotionService.VehicleEmotion vehicleEmotion
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.vehicleEmotion)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"vehicleEmotion\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (Cyvavio.DriveEngine.EmotionService.VehicleEmotion) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.vehicleEmotion : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public Cyvavio.DriveEngine.EmotionService.PublicAddressEmotion publicAddressEmotion
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.publicAddressEmotion)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"publicAddressEmotion\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (Cyvavio.DriveEngine.EmotionService.PublicAddressEmotion) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.publicAddressEmotion : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public Cyvavio.DriveEngine.EmotionService.CasterEmotion casterEmotion
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.casterEmotion)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"casterEmotion\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (Cyvavio.DriveEngine.EmotionService.CasterEmotion) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.casterEmotion : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// silenceCharacter carries a typed payload, while silenceEverything below carries only a
        /// CLAD.Void. The two tags are separate, so holding one never lets the other be read.
        /// </summary>
        public Cyvavio.DriveEngine.EmotionService.SilenceCharacter silenceCharacter
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.silenceCharacter)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"silenceCharacter\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (Cyvavio.DriveEngine.EmotionService.SilenceCharacter) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.silenceCharacter : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// Setting this member replaces any emotion payload held before it, because every member
        /// shares `_state`.
        /// </summary>
        public CLAD.Void silenceEverything
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.silenceEverything)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"silenceEverything\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.silenceEverything : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// A null GamePadReadyForStart does not select this member; it sets the tag to INVALID, so
        /// the guard here then throws with INVALID in its message text.
        /// </summary>
        public GamePadReadyForStart gamePadReadyForStart
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.gamePadReadyForStart)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"gamePadReadyForStart\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (GamePadReadyForStart) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.gamePadReadyForStart : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public BayActionMessage bayActionMessage
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.bayActionMessage)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"bayActionMessage\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (BayActionMessage) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.bayActionMessage : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// Each assignment replaces the whole union, so one message carries either a steering
        /// change or a throttle change, never both. Sending both takes two ToEngineMessage
        /// instances.
        /// </summary>
        public SteeringChange steeringChange
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.steeringChange)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"steeringChange\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (SteeringChange) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.steeringChange : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// throttleChange and truckThrottleChange below have separate tags and types. A
        /// ThrottleChange can be read back only through this property.
        /// </summary>
        public ThrottleChange throttleChange
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.throttleChange)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"throttleChange\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (ThrottleChange) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.throttleChange : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public TruckThrottleChange truckThrottleChange
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.truckThrottleChange)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"truckThrottleChange\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (TruckThrottleChange) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.truckThrottleChange : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public RequestDevTakeover requestDevTakeover
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.requestDevTakeover)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"requestDevTakeover\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (RequestDevTakeover) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.requestDevTakeover : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// pauseGame and resumeGame are separate members with their own payload types. Assigning
        /// one discards the other, and each getter checks only its own tag.
        /// </summary>
        public PauseGame pauseGame
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.pauseGame)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"pauseGame\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (PauseGame) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.pauseGame : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public ResumeGame resumeGame
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.resumeGame)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"resumeGame\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (ResumeGame) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.resumeGame : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public ExitGame exitGame
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.exitGame)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"exitGame\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (ExitGame) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.exitGame : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public RageModeActivated rageModeActivated
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.rageModeActivated)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"rageModeActivated\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (RageModeActivated) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.rageModeActivated : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// This is a Void member. The message reports only that this member was chosen, because a
        /// CLAD.Void payload adds no other content the getter exposes.
        /// </summary>
        public CLAD.Void userResponded
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.userResponded)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"userResponded\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.userResponded : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// endGameNormal, endGameOneStar, endGameThreeStars and endGameFakeData are all CLAD.Void.
        /// They differ only by tag, so a reader must select among them by `_tag` rather than by
        /// payload.
        /// </summary>
        public CLAD.Void endGameNormal
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.endGameNormal)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"endGameNormal\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.endGameNormal : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// Assigning this member after endGameNormal moves the tag. Reading endGameNormal then
        /// throws with endGameOneStar named in the message.
        /// </summary>
        public CLAD.Void endGameOneStar
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.endGameOneStar)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"endGameOneStar\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.endGameOneStar : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void endGameThreeStars
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.endGameThreeStars)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"endGameThreeStars\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.endGameThreeStars : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public CLAD.Void endGameFakeData
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.endGameFakeData)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"endGameFakeData\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (CLAD.Void) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.endGameFakeData : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// The LobbySyncPlayerReady payload is returned exactly as assigned. The union keeps it
        /// until another member, or null, is assigned.
        /// </summary>
        public LobbySyncPlayerReady lobbySyncPlayerReady
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.lobbySyncPlayerReady)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"lobbySyncPlayerReady\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (LobbySyncPlayerReady) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.lobbySyncPlayerReady : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// The audio members name their payload types through the Cyvavio.DriveEngine.Audio path.
        /// Each one is still read and written through the shared `_tag` and `_state` like every
        /// other member.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.PostAudioVoiceEvent postAudioVoiceEvent
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.postAudioVoiceEvent)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioVoiceEvent\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (Cyvavio.DriveEngine.Audio.PostAudioVoiceEvent) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.postAudioVoiceEvent : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        public Cyvavio.DriveEngine.Audio.PostAudioSourceEvent postAudioSourceEvent
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.postAudioSourceEvent)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioSourceEvent\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (Cyvavio.DriveEngine.Audio.PostAudioSourceEvent) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.postAudioSourceEvent : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// The SetAudioState payload is stored as assigned; the setter does not compare it with any
        /// earlier audio state held in the union.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.SetAudioState setAudioState
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.setAudioState)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"setAudioState\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (Cyvavio.DriveEngine.Audio.SetAudioState) _state;
          }
          set
          {
            _tag = (value != null) ? ToEngineMessage.Tag.setAudioState : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
        /// <summary>
        /// This is the last member. Assigning null to it, as to any other member, resets the union
        /// to INVALID and drops whatever payload was held.
        /// </summary>
        public Cyvavio.DriveEngine.Audio.PostAudioRtpcValue postAudioRtpcValue
        {
          get
          {
            if (_tag != ToEngineMessage.Tag.postAudioRtpcValue)
            {
              throw new System.InvalidOperationException(string.Format("Cannot access union member \"postAudioRtpcValue\" when a value of type {0} is stored.", (object) _tag.ToString()));
            }
        
            return (Cyvavio.DriveEngine.Audio.PostAudioRtpcValue) _state;
          }
          set
          {
            // As in every setter, the tag is chosen from null-ness alone. A non-null
            // PostAudioRtpcValue makes postAudioRtpcValue the only member whose getter succeeds.
            _tag = (value != null) ? ToEngineMessage.Tag.postAudioRtpcValue : ToEngineMessage.Tag.INVALID;
            _state = value;
          }
        }
      }
    }
  }
}
