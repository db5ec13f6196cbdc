/*
 * Gives each sound bank a fixed 32-bit unsigned ID. Code that selects a bank passes the number, so
 * a member's value, not its name or its place in the list, is what must stay stable. Members are
 * listed alphabetically and their values follow no order, so nothing can rely on comparing them or
 * ranging over them. Invalid is 0, the value of any unset BankType.
 */
namespace Cyvavio.AudioMetaData.SoundBank
{
  [System.FlagsAttribute]
  public enum BankType : uint
  {
    Invalid = 0,
    Foxtrot_Musicbank = 150109245u,
    Foxtrot_Sfxbank_Ambience = 4107979780u,
    Foxtrot_Sfxbank_Car = 3568994070u,
    /// <summary>
    /// Each _Old bank has its own ID, distinct from its current counterpart (Car is 3568994070,
    /// Car_Old is 2099096984), so the two can be told apart and can exist at once.
    /// </summary>
    Foxtrot_Sfxbank_Car_Old = 2099096984u,
    Foxtrot_Sfxbank_Items = 1440595104u,
    Foxtrot_Sfxbank_Items_Old = 1461404634u,
    Foxtrot_Sfxbank_Onboarding = 2660105375u,
    Foxtrot_Sfxbank_Prototype = 3251338726u,
    Foxtrot_Sfxbank_Rev_Old = 1901496173u,
    Foxtrot_Sfxbank_Throttle = 307356176u,
    Foxtrot_Sfxbank_Throttle_Old = 902609642u,
    Foxtrot_Sfxbank_Ui = 2010539810u,
    Foxtrot_Vobank_Dom = 1559634156u,
    Foxtrot_Vobank_Hobbs = 2729677854u,
    Foxtrot_Vobank_Letty = 1525409522u,
    Foxtrot_Vobank_Skits = 333938640u,
    Foxtrot_Vobank_Tej = 852414105u,
    Global_Data = 4032703275u,
    Init = 1355168291u,
    Od_Dev = 716347728u,
    Overdrive_Musicbank = 3171712763u,
    Overdrive_Sfxbank_Ambience = 1045458326u,
    Overdrive_Sfxbank_Car = 2056000496u,
    Overdrive_Sfxbank_Car_Old = 1404301450u,
    Overdrive_Sfxbank_Items = 2910635614u,
    Overdrive_Sfxbank_Items_Old = 30565232u,
    Overdrive_Sfxbank_Onboarding = 3512141209u,
    Overdrive_Sfxbank_Prototype = 355963508u,
    Overdrive_Sfxbank_Rev_Old = 1513891959u,
    Overdrive_Sfxbank_Throttle = 127500086u,
    Overdrive_Sfxbank_Throttle_Old = 2715720824u,
    Overdrive_Sfxbank_Ui = 1127640456u,
    Overdrive_Vobank_A5H = 1697339912u,
    Overdrive_Vobank_Cam = 2904931303u,
    Overdrive_Vobank_Charge = 3134269826u,
    Overdrive_Vobank_Crush = 1407007895u,
    Overdrive_Vobank_Debug = 1464464779u,
    Overdrive_Vobank_Fuzz = 1839661093u,
    Overdrive_Vobank_Gearswitch = 1500784447u,
    Overdrive_Vobank_Metro = 157332929u,
    Overdrive_Vobank_Rev = 2768003229u,
    Overdrive_Vobank_Sever = 156322661u,
    Overdrive_Vobank_Skits = 2428385170u,
    Overdrive_Vobank_Vice = 2358409917u,
    Overdrivedebug = 3952943746u,
    /// <summary>
    /// The Shared_Sfxbank_Rev_ members carry neither the Foxtrot_ nor the Overdrive_ prefix and
    /// form a third family beside those two.
    /// </summary>
    Shared_Sfxbank_Rev_Audi_R8 = 3258562899u,
    Shared_Sfxbank_Rev_Chev_Camero_Super = 1818254291u,
    Shared_Sfxbank_Rev_Custom_F12_Semi = 529874811u,
    Shared_Sfxbank_Rev_Custom_Hummer = 2295405853u,
    Shared_Sfxbank_Rev_Custom_Peterbilt = 3148403812u,
    Shared_Sfxbank_Rev_Custom_Ural = 2726375477u,
    Shared_Sfxbank_Rev_De_Tomaso = 310704004u,
    Shared_Sfxbank_Rev_Dodge_Challenger = 2853349350u,
    Shared_Sfxbank_Rev_Ferarri_430 = 3503989306u,
    Shared_Sfxbank_Rev_Ford_Mustang = 1668800574u,
    Shared_Sfxbank_Rev_Mazda_Rx8 = 3375685513u,
    Shared_Sfxbank_Rev_Nissan_370Z = 719580496u,
    Shared_Sfxbank_Rev_Pontiac_Grand_Prix = 1096087204u,
    Shared_Sfxbank_Rev__Dev = 639900173u
  }
}
