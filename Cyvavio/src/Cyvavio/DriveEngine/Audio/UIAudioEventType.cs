/*
 * Lists UI and in-game sound cues as byte values assigned implicitly in declaration order,
 * starting with UIError at 0. End, the last member, equals 72, the number of real cues before it.
 * Appending a member just before End keeps every earlier value, while inserting or removing one in
 * the middle renumbers all that follow. The byte type caps the list at 255 values.
 */
namespace Cyvavio.DriveEngine.Audio
{
    public enum UIAudioEventType : byte
    {
        UIError,

        ButtonBack,
        ButtonClose,
        ButtonShowDetailView,
        ButtonSelectPrimary,
        ButtonSelectSecondary,
        ButtonSelectSmall,
        ButtonSelectTiny,

        ButtonPause,
        ButtonQuit,
        ButtonResume,

        ButtonApplePayBuy,
        ButtonApplePayContinue,
        ButtonAddToCart,
        ButtonCheckOutOnWeb,
        ButtonAddItem,
        ButtonDeleteItem,
        ButtonReviewCart,
        ButtonStoreTab,
        ButtonStoreTabCozmo,

        ButtonItemShopBuyNow,
        ButtonDirectedPlayClaim,

        GarageEquipUpgrade,
        GarageUnequipUpgrade,
        GarageEquipItem,
        GarageUnequipItem,

        RewardBoxAppear,
        RewardBoxOpen,
        RewardBoxTap,
        RewardMedals,
        RewardMedalsFlip,
        RewardPointsCounterStart,
        RewardPointsCounterEnd,
        RewardEarnedStar1,
        RewardEarnedStar2,
        RewardEarnedStar3,

        VehicleLevelUp,
        PlayerRankUp,
        PlayerStarsAdd,
        PlayerStarEmpty,
        ResultSwish,

        BalanceCarEnable,
        BalanceCarDisable,
        WeaponInactive,
        SpecialWeaponInactive,
        VehicleGetToChargerSequence,
        VehicleGetToChargerInterrupt,
        ShuffleWeaponLoopStart,
        ShuffleWeaponLoopStop,

        AcceleratorEngage,
        AcceleratorRelease,
        /// <summary>
        /// RageModeBegin and RageModeEnd (51, 52) come before their _AI variants (53, 54); each
        /// variant is a separate value, not a combination.
        /// </summary>
        RageModeBegin,
        RageModeEnd,
        RageModeBegin_AI,
        RageModeEnd_AI,
        GameModeTakeOver,
        TruckHorn,

        TruckGamePad_EnergyLoss_Small,
        TruckGamePad_EnergyLoss_Medium,

        TruckGamePad_EnergyRecharge_01,
        TruckGamePad_EnergyRecharge_02,
        TruckGamePad_EnergyRecharge_03,

        TruckGamePad_RageMode_Charged,
        TruckGamePad_RageMode_Depleted,
        
        StoreApplePayOrderComplete,
        StoreApplePayReturnToGame,

        LootAwardedAppearAnim,
        DirectedPlayClaimAnim,

        OnboardingTurnOnYourSound,
        OnboardingPopup,
        Onboarding_Success,
        OnboardingTruckPracticeComplete,

        /// <summary>
        /// End must stay last for its value to match the cue count.
        /// </summary>
        End,
    }
}
