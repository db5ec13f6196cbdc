/*
 * Defines three unsigned 32-bit enums that pair named sound-effect, music and scene events with
 * fixed numeric identifiers. There is no state or logic here; other code uses these members as
 * typed IDs. Keeping the three kinds in separate types means an effect, a music cue and a scene
 * cannot be swapped for one another without an explicit cast.
 */
using System;

namespace Cyvavio.AudioMetaData.GameEvent 
{ 
	/// <summary>
	/// Sound-effect identifiers. The numbers are not sequential or powers of two, so each member
	/// stands for one fixed value. Members must not be renumbered or combined with bitwise
	/// operators, because the value itself is the identity.
	/// </summary>
	[Flags]
	public enum Sfx : uint
	{
		/// <summary>
		/// Zero is default(Sfx), so an unassigned field or a fresh array element reads as Invalid
		/// rather than as a real effect.
		/// </summary>
		Invalid                                   = 0,
		/// <summary>
		/// The underlying type must stay uint because many values exceed int.MaxValue (2147483647).
		/// For example, 3608052802 cast to int becomes 3608052802 − 4294967296 = −686914494, so any
		/// code that stores these as signed ints must convert them back the same way.
		/// </summary>
		Amb_Crowd_Prerace_Start                   = 3608052802,
		Amb_Crowd_Preraceend                      = 3556413078,
		Amb_Crowd_Race_Lose                       = 142189854,
		Amb_Crowd_Race_Win                        = 3108826565,
		Amb_Crowd_Turningpoint                    = 4045066070,
		Hitnoshieldloop                           = 3515690115,
		Hitnoshieldloopend                        = 3934533290,
		Hitshieldloop                             = 2152600302,
		Hitshieldloopend                          = 676029613,
		Loot_Awarded_Appear_Anim                  = 1655062431,
		Lowenergy                                 = 2550567714,
		Lowenergyloop                             = 2905336020,
		Lowenergyloopend                          = 3786726245,
		Mainframe_Cutscene_Exterminationdevice    = 1292304945,
		Offtrack                                  = 2032118216,
		Overdrive_Match_Intro_Stinger             = 872301720,
		Powerdisabled_Ai                          = 1396756948,
		Powerdisabled                             = 452637543,
		Powerrestored                             = 748856597,
		Powerrestored_Ai                          = 2073201450,
		Raul_Loop                                 = 1282429361,
		Raul_Newweapon                            = 1327294327,
		Takeover_Gained_Commander                 = 4018990647,
		Takeover_Gained_Player                    = 1283391632,
		Trackcalibratingloop                      = 106211979,
		Trackcalibratingloopend                   = 2847484620,
		Trucks_Disabled_Ai                        = 3065893760,
		Trucks_Disabled                           = 442538723,
		Trucks_Gamepad_Disabled_Recharge          = 1447821357,
		Trucks_Gamepad_Energyloss_Medium          = 3206277404,
		Trucks_Gamepad_Energyloss_Small           = 3529491726,
		Trucks_Gamepad_Horn                       = 3676589652,
		Trucks_Ui_Energy_Recharge_High_Loop_Dep   = 2537374566,
		Trucks_Ui_Energy_Recharge_High_Loopend_Dep = 3047292349,
		Trucks_Ui_Energy_Recharge_Low_Loop_Dep    = 3453585778,
		Trucks_Ui_Energy_Recharge_Low_Loopend_Dep = 985577033,
		Trucks_Ui_Energy_Recharge_Med_Loop_Dep    = 1643533850,
		Trucks_Ui_Energy_Recharge_Med_Loopend_Dep = 787225681,
		Trucks_Ui_Ragemeter_Charged_Dep           = 4073494185,
		Trucks_Ui_Ragemeter_Depleted_Dep          = 133601390,
		Trucks_Ui_Ragemode_Initiated_Dep          = 409221354,
		Turn_On_Your_Sound                        = 235425675,
	}

	/// <summary>
	/// Music-cue identifiers, kept apart from Sfx so music cues and sound effects cannot be mixed
	/// up without a cast.
	/// </summary>
	[Flags]
	public enum Mus : uint
	{
		/// <summary>
		/// As in the other enums, zero doubles as the default value and marks "no cue".
		/// </summary>
		Invalid                                   = 0,
		/// <summary>
		/// This value (881334436) differs from Sfx.Overdrive_Match_Intro_Stinger (872301720), so
		/// casting between Mus and Sfx does not map a similarly named member onto its counterpart.
		/// </summary>
		Overdrive_Matchintrostinger               = 881334436,
		Overdrive_Music                           = 2529621378,
		Overdrive_Music_Stop                      = 1475920897,
		Overdrive_Onboarding_Complete             = 4042014924,
		Overdrive_Turnonyoursound                 = 2140994127,
	}

	/// <summary>
	/// Scene identifiers, a third separate ID space with the same uint layout and the same
	/// Invalid-at-zero rule.
	/// </summary>
	[Flags]
	public enum Scene : uint
	{
		/// <summary>
		/// Zero is default(Scene), so a scene that has never been set compares equal to Invalid.
		/// </summary>
		Invalid                                   = 0,
		Characterselect                           = 1974636402,
		Coinshop                                  = 1624085746,
		Directedplay                              = 286164719,
		Gamealive                                 = 848404554,
		Gameend                                   = 4138147206,
		Gamestart                                 = 46061677,
		Garage                                    = 2000903590,
		Guide                                     = 564181703,
		Ingame_Music                              = 1140730242,
		Join_Game                                 = 175698622,
		Linedup_All                               = 3839412122,
		Linedup_Player                            = 1921850462,
		Lobby                                     = 408695943,
		Loot_Stash                                = 3590730813,
		Match_Description                         = 436069307,
		Match_Details                             = 2489730991,
		Match_End_Lose                            = 2343725054,
		Match_End_Win                             = 733673253,
		Match_Tiles                               = 2312133346,
		Modifiers                                 = 3926589277,
		Openplay                                  = 1665215931,
		Options                                   = 2662678945,
		Pause                                     = 1090664941,
		Pre_Race                                  = 3210138880,
		Pre_Race_End                              = 2813157382,
		Profile                                   = 2829888968,
		Purchase_Cart                             = 2059102869,
		Quit                                      = 3385964832,
		Ragemode_Freewheel                        = 4096325449,
		/// <summary>
		/// Editing any number here changes which event that name refers to for every caller.
		/// Existing values should be left as they are, and new members need their own distinct
		/// uint.
		/// </summary>
		Ragemode_X52                              = 3618575471,
		Resume                                    = 531551828,
		Select_Mode                               = 3808095897,
		Settings                                  = 2355765470,
		Tournament                                = 3308849404,
		Trackscan                                 = 2165878593,
		Training                                  = 3508733731,
		Turning_Point                             = 2778150351,
		Vehicle_Select                            = 804003546,
	}

} // end of namespace Cyvavio.AudioMetaData.GameEvent
