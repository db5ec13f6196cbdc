namespace Cyvavio.AudioMetaData.GameEvent
{
	/// <summary>
	/// Vo GameEvent
	/// </summary>
	[System.Flags]
	public enum Vo : uint
	{
		/// <summary>
		/// Id: 806711643
		/// </summary>
		A5H_Big_Bang_Has_Acquired_The_Weapon = 806711643U,
		/// <summary>
		/// Id: 321501239
		/// </summary>
		A5H_Groundshock_Has_Acquired_The_Weapon = 321501239U,
		/// <summary>
		/// Id: 254803565
		/// </summary>
		A5H_Guardian_Has_Acquired_The_Weapon = 254803565U,
		/// <summary>
		/// Id: 1159408947
		/// </summary>
		A5H_No_Targets_In_Range = 1159408947U,
		/// <summary>
		/// Id: 3788356891
		/// </summary>
		A5H_Nuke_Has_Acquired_The_Weapon = 3788356891U,
		/// <summary>
		/// Id: 1573712826
		/// </summary>
		A5H_Onboarding_Back_In_Range = 1573712826U,
		/// <summary>
		/// Id: 1050833747
		/// </summary>
		A5H_Onboarding_Base_Weapon = 1050833747U,
		/// <summary>
		/// Id: 857765131
		/// </summary>
		A5H_Onboarding_Base_Weapon_Alt_1 = 857765131U,
		/// <summary>
		/// Id: 2857339188
		/// </summary>
		A5H_Onboarding_Before_You_Take = 2857339188U,
		/// <summary>
		/// Id: 1147195221
		/// </summary>
		A5H_Onboarding_Cal_Vehicle_Lane = 1147195221U,
		/// <summary>
		/// Id: 2599350752
		/// </summary>
		A5H_Onboarding_Cal_Vehicle_Speed = 2599350752U,
		/// <summary>
		/// Id: 2594297501
		/// </summary>
		A5H_Onboarding_Calibration_Complete = 2594297501U,
		/// <summary>
		/// Id: 63049736
		/// </summary>
		A5H_Onboarding_Congrats_Mastered_Supercar = 63049736U,
		/// <summary>
		/// Id: 178110691
		/// </summary>
		A5H_Onboarding_Congrats_Mastered_Vehicle = 178110691U,
		/// <summary>
		/// Id: 117215391
		/// </summary>
		A5H_Onboarding_Crashbot_Escaped_Weapons = 117215391U,
		/// <summary>
		/// Id: 954994329
		/// </summary>
		A5H_Onboarding_Crashbot_Has_Disabled = 954994329U,
		/// <summary>
		/// Id: 3190725337
		/// </summary>
		A5H_Onboarding_Crashbot_Is_Still = 3190725337U,
		/// <summary>
		/// Id: 3509791113
		/// </summary>
		A5H_Onboarding_Default_Weapon = 3509791113U,
		/// <summary>
		/// Id: 1019287921
		/// </summary>
		A5H_Onboarding_Default_Weapon_Alt_1 = 1019287921U,
		/// <summary>
		/// Id: 2771316137
		/// </summary>
		A5H_Onboarding_Each_Supercar_Is = 2771316137U,
		/// <summary>
		/// Id: 484100610
		/// </summary>
		A5H_Onboarding_Gain_Speed_By = 484100610U,
		/// <summary>
		/// Id: 3809721985
		/// </summary>
		A5H_Onboarding_Great_Job_Commander = 3809721985U,
		/// <summary>
		/// Id: 263881588
		/// </summary>
		A5H_Onboarding_Hes_Gotten_Away = 263881588U,
		/// <summary>
		/// Id: 2021073092
		/// </summary>
		A5H_Onboarding_Hes_Gotten_Away_Alt_1 = 2021073092U,
		/// <summary>
		/// Id: 1490175446
		/// </summary>
		A5H_Onboarding_In_Training_Module = 1490175446U,
		/// <summary>
		/// Id: 1946899004
		/// </summary>
		A5H_Onboarding_Init_Artificial_Matrix = 1946899004U,
		/// <summary>
		/// Id: 2351384519
		/// </summary>
		A5H_Onboarding_Init_Artificial_Module = 2351384519U,
		/// <summary>
		/// Id: 3845714211
		/// </summary>
		A5H_Onboarding_Init_Vehicle_Coroutine = 3845714211U,
		/// <summary>
		/// Id: 3581651809
		/// </summary>
		A5H_Onboarding_Lets_Look_Gamepad = 3581651809U,
		/// <summary>
		/// Id: 4123831513
		/// </summary>
		A5H_Onboarding_Lets_Look_Gamepad_Alt_1 = 4123831513U,
		/// <summary>
		/// Id: 4123831514
		/// </summary>
		A5H_Onboarding_Lets_Look_Gamepad_Alt_2 = 4123831514U,
		/// <summary>
		/// Id: 4123831515
		/// </summary>
		A5H_Onboarding_Lets_Look_Gamepad_Alt_3 = 4123831515U,
		/// <summary>
		/// Id: 4123831516
		/// </summary>
		A5H_Onboarding_Lets_Look_Gamepad_Alt_4 = 4123831516U,
		/// <summary>
		/// Id: 4123831517
		/// </summary>
		A5H_Onboarding_Lets_Look_Gamepad_Alt_5 = 4123831517U,
		/// <summary>
		/// Id: 1523258601
		/// </summary>
		A5H_Onboarding_Motivating = 1523258601U,
		/// <summary>
		/// Id: 809573087
		/// </summary>
		A5H_Onboarding_Now_Fire_Weapon = 809573087U,
		/// <summary>
		/// Id: 3802548225
		/// </summary>
		A5H_Onboarding_Now_Slide_Throttle_Down = 3802548225U,
		/// <summary>
		/// Id: 2178394309
		/// </summary>
		A5H_Onboarding_Now_You_Ve_Recovered = 2178394309U,
		/// <summary>
		/// Id: 3514225093
		/// </summary>
		A5H_Onboarding_Out_Of_Range = 3514225093U,
		/// <summary>
		/// Id: 3870331997
		/// </summary>
		A5H_Onboarding_Out_Of_Range_Alt_1 = 3870331997U,
		/// <summary>
		/// Id: 2290146746
		/// </summary>
		A5H_Onboarding_Press_And_Hold = 2290146746U,
		/// <summary>
		/// Id: 3222766973
		/// </summary>
		A5H_Onboarding_Ready_Slide_Throttle = 3222766973U,
		/// <summary>
		/// Id: 2241255981
		/// </summary>
		A5H_Onboarding_Shooting_Drains_Energy = 2241255981U,
		/// <summary>
		/// Id: 3625423448
		/// </summary>
		A5H_Onboarding_Slide_Throttle_Down = 3625423448U,
		/// <summary>
		/// Id: 3211411300
		/// </summary>
		A5H_Onboarding_Slide_To_Gain = 3211411300U,
		/// <summary>
		/// Id: 2780183767
		/// </summary>
		A5H_Onboarding_Slide_To_Reduce = 2780183767U,
		/// <summary>
		/// Id: 1103972284
		/// </summary>
		A5H_Onboarding_Sometimes_Important_To = 1103972284U,
		/// <summary>
		/// Id: 384022311
		/// </summary>
		A5H_Onboarding_Starter_Weapon = 384022311U,
		/// <summary>
		/// Id: 2101413839
		/// </summary>
		A5H_Onboarding_Starter_Weapon_Alt_1 = 2101413839U,
		/// <summary>
		/// Id: 1862089712
		/// </summary>
		A5H_Onboarding_Supercars_Will_Follow = 1862089712U,
		/// <summary>
		/// Id: 171869679
		/// </summary>
		A5H_Onboarding_Support_Item_Pulls = 171869679U,
		/// <summary>
		/// Id: 3922687399
		/// </summary>
		A5H_Onboarding_Support_Item_Pulls_Alt_1 = 3922687399U,
		/// <summary>
		/// Id: 93030308
		/// </summary>
		A5H_Onboarding_Tap_Cont_Crashbot = 93030308U,
		/// <summary>
		/// Id: 266524061
		/// </summary>
		A5H_Onboarding_Tap_Cont_To_Try = 266524061U,
		/// <summary>
		/// Id: 2775197189
		/// </summary>
		A5H_Onboarding_Tap_Cont_To_Try_Alt_1 = 2775197189U,
		/// <summary>
		/// Id: 2775197190
		/// </summary>
		A5H_Onboarding_Tap_Cont_To_Try_Alt_2 = 2775197190U,
		/// <summary>
		/// Id: 413609588
		/// </summary>
		A5H_Onboarding_Tap_Weapon_Trigger = 413609588U,
		/// <summary>
		/// Id: 1185313732
		/// </summary>
		A5H_Onboarding_Tap_Weapon_Trigger_Alt_1 = 1185313732U,
		/// <summary>
		/// Id: 1185313735
		/// </summary>
		A5H_Onboarding_Tap_Weapon_Trigger_Alt_2 = 1185313735U,
		/// <summary>
		/// Id: 2810807699
		/// </summary>
		A5H_Onboarding_This_Weapon_Trigger = 2810807699U,
		/// <summary>
		/// Id: 2258941429
		/// </summary>
		A5H_Onboarding_Tilt_Device_Left = 2258941429U,
		/// <summary>
		/// Id: 4080382432
		/// </summary>
		A5H_Onboarding_Tilt_Device_Right = 4080382432U,
		/// <summary>
		/// Id: 1592048568
		/// </summary>
		A5H_Onboarding_Tilt_To_Steer = 1592048568U,
		/// <summary>
		/// Id: 79891844
		/// </summary>
		A5H_Onboarding_Training_Begins_In = 79891844U,
		/// <summary>
		/// Id: 1474524666
		/// </summary>
		A5H_Onboarding_Use_Tractor_Beam = 1474524666U,
		/// <summary>
		/// Id: 3800166700
		/// </summary>
		A5H_Onboarding_Using_Weapon_Drained = 3800166700U,
		/// <summary>
		/// Id: 1478575265
		/// </summary>
		A5H_Skull_Has_Acquired_The_Weapon = 1478575265U,
		/// <summary>
		/// Id: 2253828565
		/// </summary>
		A5H_Thermo_Has_Acquired_The_Weapon = 2253828565U,
		/// <summary>
		/// Id: 3623898971
		/// </summary>
		A5H_Weapon_Available = 3623898971U,
		/// <summary>
		/// Id: 8190259
		/// </summary>
		A5H_Zone_Effect_Available = 8190259U,
		/// <summary>
		/// Id: 3691907599
		/// </summary>
		A5H_Zone_Effect_Charging = 3691907599U,
		/// <summary>
		/// Id: 121221452
		/// </summary>
		A5H_Zone_Effect_Detected = 121221452U,
		/// <summary>
		/// Id: 2525768962
		/// </summary>
		Cam_Generic_Happy = 2525768962U,
		/// <summary>
		/// Id: 2621206813
		/// </summary>
		Cam_Generic_Upset_01 = 2621206813U,
		/// <summary>
		/// Id: 1974899348
		/// </summary>
		Caster_Gamebegin_01 = 1974899348U,
		/// <summary>
		/// Id: 1369316324
		/// </summary>
		Castercommentator_Timetrial_Ai_Bucket1 = 1369316324U,
		/// <summary>
		/// Id: 1369316327
		/// </summary>
		Castercommentator_Timetrial_Ai_Bucket2 = 1369316327U,
		/// <summary>
		/// Id: 1369316326
		/// </summary>
		Castercommentator_Timetrial_Ai_Bucket3 = 1369316326U,
		/// <summary>
		/// Id: 3717676549
		/// </summary>
		Castercommentator_Timetrial_Player_Bucket1 = 3717676549U,
		/// <summary>
		/// Id: 3717676550
		/// </summary>
		Castercommentator_Timetrial_Player_Bucket2 = 3717676550U,
		/// <summary>
		/// Id: 3717676551
		/// </summary>
		Castercommentator_Timetrial_Player_Bucket3 = 3717676551U,
		/// <summary>
		/// Id: 1994282557
		/// </summary>
		Commander_Deselected = 1994282557U,
		/// <summary>
		/// Id: 1390295211
		/// </summary>
		Commander_Disabled = 1390295211U,
		/// <summary>
		/// Id: 3596735147
		/// </summary>
		Commander_Fireweapon = 3596735147U,
		/// <summary>
		/// Id: 3036769729
		/// </summary>
		Commander_Gamepause = 3036769729U,
		/// <summary>
		/// Id: 4058131145
		/// </summary>
		Commander_Generic_Happy = 4058131145U,
		/// <summary>
		/// Id: 2836561498
		/// </summary>
		Commander_Generic_Upset = 2836561498U,
		/// <summary>
		/// Id: 1914485319
		/// </summary>
		Commander_Hacked = 1914485319U,
		/// <summary>
		/// Id: 1359549172
		/// </summary>
		Commander_Hacked_Ai = 1359549172U,
		/// <summary>
		/// Id: 3652155230
		/// </summary>
		Commander_Highlighted = 3652155230U,
		/// <summary>
		/// Id: 906826969
		/// </summary>
		Commander_Pregame_Taunt = 906826969U,
		/// <summary>
		/// Id: 2480830414
		/// </summary>
		Commander_Takeover_General_Car = 2480830414U,
		/// <summary>
		/// Id: 3246154181
		/// </summary>
		Commander_Takeover_General_Truck = 3246154181U,
		/// <summary>
		/// Id: 3981218321
		/// </summary>
		Commander_Takeover_Lost = 3981218321U,
		/// <summary>
		/// Id: 3146765427
		/// </summary>
		Commander_Takingfire = 3146765427U,
		/// <summary>
		/// Id: 3579798269
		/// </summary>
		Commander_Taunt = 3579798269U,
		/// <summary>
		/// Id: 2651166072
		/// </summary>
		Commander_Unlocked = 2651166072U,
		/// <summary>
		/// Id: 3785709231
		/// </summary>
		Commander_Vehicleacknowledge = 3785709231U,
		/// <summary>
		/// Id: 3889629624
		/// </summary>
		Crashbot_Game_Emote_01 = 3889629624U,
		/// <summary>
		/// Id: 3889629627
		/// </summary>
		Crashbot_Game_Emote_02 = 3889629627U,
		/// <summary>
		/// Id: 3889629626
		/// </summary>
		Crashbot_Game_Emote_03 = 3889629626U,
		/// <summary>
		/// Id: 3889629629
		/// </summary>
		Crashbot_Game_Emote_04 = 3889629629U,
		/// <summary>
		/// Id: 3889629628
		/// </summary>
		Crashbot_Game_Emote_05 = 3889629628U,
		/// <summary>
		/// Id: 3889629631
		/// </summary>
		Crashbot_Game_Emote_06 = 3889629631U,
		/// <summary>
		/// Id: 3889629630
		/// </summary>
		Crashbot_Game_Emote_07 = 3889629630U,
		/// <summary>
		/// Id: 3889629617
		/// </summary>
		Crashbot_Game_Emote_08 = 3889629617U,
		/// <summary>
		/// Id: 1669651805
		/// </summary>
		Crashbot_Game_Pause_02 = 1669651805U,
		/// <summary>
		/// Id: 1669651803
		/// </summary>
		Crashbot_Game_Pause_04 = 1669651803U,
		/// <summary>
		/// Id: 1669651802
		/// </summary>
		Crashbot_Game_Pause_05 = 1669651802U,
		/// <summary>
		/// Id: 1669651801
		/// </summary>
		Crashbot_Game_Pause_06 = 1669651801U,
		/// <summary>
		/// Id: 1795122254
		/// </summary>
		Crashbot_Ingame_Generic_05 = 1795122254U,
		/// <summary>
		/// Id: 1795122253
		/// </summary>
		Crashbot_Ingame_Generic_06 = 1795122253U,
		/// <summary>
		/// Id: 1795122252
		/// </summary>
		Crashbot_Ingame_Generic_07 = 1795122252U,
		/// <summary>
		/// Id: 1914922250
		/// </summary>
		Crashbot_Onboarding_Back_Online = 1914922250U,
		/// <summary>
		/// Id: 631596227
		/// </summary>
		Crashbot_Onboarding_Crasbhot_Unplugged = 631596227U,
		/// <summary>
		/// Id: 495346276
		/// </summary>
		Crashbot_Onboarding_Dont_Mind_Me = 495346276U,
		/// <summary>
		/// Id: 3275169641
		/// </summary>
		Crashbot_Onboarding_Gettin_Outta_Here = 3275169641U,
		/// <summary>
		/// Id: 2622669822
		/// </summary>
		Crashbot_Onboarding_Hate_When_Happens = 2622669822U,
		/// <summary>
		/// Id: 417897490
		/// </summary>
		Crashbot_Onboarding_Kill_All_Humans = 417897490U,
		/// <summary>
		/// Id: 3523461087
		/// </summary>
		Crashbot_Onboarding_Ready_For_Action = 3523461087U,
		/// <summary>
		/// Id: 566804180
		/// </summary>
		Crashbot_Onboarding_Trackbuilding_01_Alt = 566804180U,
		/// <summary>
		/// Id: 862279542
		/// </summary>
		Crashbot_Onboarding_Woah_Woah = 862279542U,
		/// <summary>
		/// Id: 3236759658
		/// </summary>
		Gaston_Bossmoment_01 = 3236759658U,
		/// <summary>
		/// Id: 3236759657
		/// </summary>
		Gaston_Bossmoment_02 = 3236759657U,
		/// <summary>
		/// Id: 3617688541
		/// </summary>
		Gaston_Gamepause_01 = 3617688541U,
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 2410052053
		/// </summary>
		Mainframe_Gamepause_01 = 2410052053U,
		/// <summary>
		/// Id: 2410052054
		/// </summary>
		Mainframe_Gamepause_02 = 2410052054U,
		/// <summary>
		/// Id: 4016988782
		/// </summary>
		Match_Intro = 4016988782U,
		/// <summary>
		/// Id: 1062779942
		/// </summary>
		Match_Intro_Alt = 1062779942U,
		/// <summary>
		/// Id: 3206773493
		/// </summary>
		Match_Outro = 3206773493U,
		/// <summary>
		/// Id: 1058913904
		/// </summary>
		Match_Winning = 1058913904U,
		/// <summary>
		/// Id: 1043272752
		/// </summary>
		Onboarding_Crashbot_Bummed_Out = 1043272752U,
		/// <summary>
		/// Id: 2366193412
		/// </summary>
		Onboarding_Crashbot_How_Rude = 2366193412U,
		/// <summary>
		/// Id: 942263078
		/// </summary>
		Onboarding_Crashbot_On_The_Run = 942263078U,
		/// <summary>
		/// Id: 3201384021
		/// </summary>
		Onboarding_Crashbot_Ready_To_Go = 3201384021U,
		/// <summary>
		/// Id: 545533340
		/// </summary>
		Onboarding_Crashbot_Reproachful = 545533340U,
		/// <summary>
		/// Id: 3023162291
		/// </summary>
		Onboarding_Crashbot_Taunting = 3023162291U,
		/// <summary>
		/// Id: 1484172573
		/// </summary>
		Onboarding_Pa_In_Game_Instruction_Fire_Weapon = 1484172573U,
		/// <summary>
		/// Id: 3600565616
		/// </summary>
		Onboarding_Pa_Training_Complete = 3600565616U,
		/// <summary>
		/// Id: 2019706782
		/// </summary>
		Pa_Battle_Explanation_01 = 2019706782U,
		/// <summary>
		/// Id: 2205406477
		/// </summary>
		Pa_Cantjoinvehicle_General = 2205406477U,
		/// <summary>
		/// Id: 3846364905
		/// </summary>
		Pa_Cantjoinvehicle_Novehicles = 3846364905U,
		/// <summary>
		/// Id: 1606260911
		/// </summary>
		Pa_Cantjoinvehicle_Vehicleneedsupdate_Alt = 1606260911U,
		/// <summary>
		/// Id: 3929126151
		/// </summary>
		Pa_Challenge_Beginscountdown = 3929126151U,
		/// <summary>
		/// Id: 1763264755
		/// </summary>
		Pa_Challenge_Beginsin = 1763264755U,
		/// <summary>
		/// Id: 3639711005
		/// </summary>
		Pa_Challenge_Lead_Lost_Team = 3639711005U,
		/// <summary>
		/// Id: 359900074
		/// </summary>
		Pa_Challenge_Lead_Team = 359900074U,
		/// <summary>
		/// Id: 3209997064
		/// </summary>
		Pa_Challenge_Lead_You_In = 3209997064U,
		/// <summary>
		/// Id: 3581148387
		/// </summary>
		Pa_Challenge_Lead_You_Lost = 3581148387U,
		/// <summary>
		/// Id: 2891493112
		/// </summary>
		Pa_Chooseyourvehicle = 2891493112U,
		/// <summary>
		/// Id: 1475784261
		/// </summary>
		Pa_Ftue_Build_Track_Start_Piece = 1475784261U,
		/// <summary>
		/// Id: 1296927965
		/// </summary>
		Pa_Ftue_Build_Track_Start_Piece_Alt_1 = 1296927965U,
		/// <summary>
		/// Id: 1296927966
		/// </summary>
		Pa_Ftue_Build_Track_Start_Piece_Alt_2 = 1296927966U,
		/// <summary>
		/// Id: 3022491557
		/// </summary>
		Pa_Ftue_Choose_Your_Vehicle = 3022491557U,
		/// <summary>
		/// Id: 3163002045
		/// </summary>
		Pa_Ftue_Choose_Your_Vehicle_Alt_1 = 3163002045U,
		/// <summary>
		/// Id: 4135644822
		/// </summary>
		Pa_Ftue_Place_Vehicles_Charger_Ft = 4135644822U,
		/// <summary>
		/// Id: 1393186927
		/// </summary>
		Pa_Ftue_Place_Vehicles_Charger_Generic = 1393186927U,
		/// <summary>
		/// Id: 4286643561
		/// </summary>
		Pa_Ftue_Place_Vehicles_Charger_Od = 4286643561U,
		/// <summary>
		/// Id: 310339251
		/// </summary>
		Pa_Ftue_Place_Vehicles_Track_Ft = 310339251U,
		/// <summary>
		/// Id: 1630780508
		/// </summary>
		Pa_Ftue_Place_Vehicles_Track_Generic = 1630780508U,
		/// <summary>
		/// Id: 159340792
		/// </summary>
		Pa_Ftue_Place_Vehicles_Track_Od = 159340792U,
		/// <summary>
		/// Id: 1414452796
		/// </summary>
		Pa_Ftue_Scanning_In_Process = 1414452796U,
		/// <summary>
		/// Id: 3349967543
		/// </summary>
		Pa_Ftue_Scanning_In_Process_Flavor = 3349967543U,
		/// <summary>
		/// Id: 1424616884
		/// </summary>
		Pa_Ftue_Supercars_Updating = 1424616884U,
		/// <summary>
		/// Id: 1206155210
		/// </summary>
		Pa_Ftue_Tap_Lets_Go = 1206155210U,
		/// <summary>
		/// Id: 1932286011
		/// </summary>
		Pa_Ftue_Tap_Supercar_Drive = 1932286011U,
		/// <summary>
		/// Id: 1364040162
		/// </summary>
		Pa_Ftue_Updating_Supercars = 1364040162U,
		/// <summary>
		/// Id: 2264605090
		/// </summary>
		Pa_Game_Winner = 2264605090U,
		/// <summary>
		/// Id: 4209830276
		/// </summary>
		Pa_Gameend_Results_Coop_Openplay_Losemusic = 4209830276U,
		/// <summary>
		/// Id: 1826091451
		/// </summary>
		Pa_Gameend_Results_Coop_Openplay_Winmusic = 1826091451U,
		/// <summary>
		/// Id: 2126462631
		/// </summary>
		Pa_Gameend_Results_Coop_Tournament_Losemusic = 2126462631U,
		/// <summary>
		/// Id: 1344616970
		/// </summary>
		Pa_Gameend_Results_Coop_Tournament_Winmusic = 1344616970U,
		/// <summary>
		/// Id: 1374921373
		/// </summary>
		Pa_Gameend_Results_Losemusic = 1374921373U,
		/// <summary>
		/// Id: 3895395124
		/// </summary>
		Pa_Gameend_Results_Winmusic = 3895395124U,
		/// <summary>
		/// Id: 3110981470
		/// </summary>
		Pa_Generic_Battle_Race_Unlocked = 3110981470U,
		/// <summary>
		/// Id: 153702462
		/// </summary>
		Pa_Generic_Battle_Unlocked = 153702462U,
		/// <summary>
		/// Id: 2254114868
		/// </summary>
		Pa_Generic_Chapter_Locked = 2254114868U,
		/// <summary>
		/// Id: 3823536317
		/// </summary>
		Pa_Generic_Chapter_Unlocked = 3823536317U,
		/// <summary>
		/// Id: 2434859405
		/// </summary>
		Pa_Generic_Game_Mode_Locked = 2434859405U,
		/// <summary>
		/// Id: 2837230194
		/// </summary>
		Pa_Generic_Koth_Unlocked = 2837230194U,
		/// <summary>
		/// Id: 364859869
		/// </summary>
		Pa_Generic_Race_Unlocked = 364859869U,
		/// <summary>
		/// Id: 628271761
		/// </summary>
		Pa_Generic_Takeover_Unlocked = 628271761U,
		/// <summary>
		/// Id: 2314708715
		/// </summary>
		Pa_Generic_Timetrial_Unlocked = 2314708715U,
		/// <summary>
		/// Id: 1293250955
		/// </summary>
		Pa_Generic_Unlocked = 1293250955U,
		/// <summary>
		/// Id: 2736750110
		/// </summary>
		Pa_Kingofthehill_Explanation_01 = 2736750110U,
		/// <summary>
		/// Id: 4091764666
		/// </summary>
		Pa_Kingofthehill_Lead_Lost = 4091764666U,
		/// <summary>
		/// Id: 2056938702
		/// </summary>
		Pa_Kingofthehill_Lead_Lost_Team = 2056938702U,
		/// <summary>
		/// Id: 2394694331
		/// </summary>
		Pa_Kingofthehill_Lead_Team = 2394694331U,
		/// <summary>
		/// Id: 393632737
		/// </summary>
		Pa_Kingofthehill_Lead_You = 393632737U,
		/// <summary>
		/// Id: 3210500556
		/// </summary>
		Pa_Kingofthehill_No_King = 3210500556U,
		/// <summary>
		/// Id: 786028928
		/// </summary>
		Pa_Lowbattery_Long = 786028928U,
		/// <summary>
		/// Id: 2445264544
		/// </summary>
		Pa_Lowbattery_Short = 2445264544U,
		/// <summary>
		/// Id: 613183039
		/// </summary>
		Pa_Multiplayer_Instruction = 613183039U,
		/// <summary>
		/// Id: 1830298787
		/// </summary>
		Pa_Multiplayer_Preview = 1830298787U,
		/// <summary>
		/// Id: 4150824750
		/// </summary>
		Pa_Notenoughvehicles = 4150824750U,
		/// <summary>
		/// Id: 1446484679
		/// </summary>
		Pa_Offtrack_Long = 1446484679U,
		/// <summary>
		/// Id: 2279414681
		/// </summary>
		Pa_Offtrack_Short = 2279414681U,
		/// <summary>
		/// Id: 443428464
		/// </summary>
		Pa_Onboarding_Accountcreation_01 = 443428464U,
		/// <summary>
		/// Id: 3970984363
		/// </summary>
		Pa_Onboarding_Brick_01 = 3970984363U,
		/// <summary>
		/// Id: 1697959492
		/// </summary>
		Pa_Onboarding_Brick_Instruction_01 = 1697959492U,
		/// <summary>
		/// Id: 1697959495
		/// </summary>
		Pa_Onboarding_Brick_Instruction_02 = 1697959495U,
		/// <summary>
		/// Id: 641513737
		/// </summary>
		Pa_Onboarding_Cam_01 = 641513737U,
		/// <summary>
		/// Id: 820662377
		/// </summary>
		Pa_Onboarding_Change_Lanes_Drive = 820662377U,
		/// <summary>
		/// Id: 1487925625
		/// </summary>
		Pa_Onboarding_Charging_01 = 1487925625U,
		/// <summary>
		/// Id: 1487925626
		/// </summary>
		Pa_Onboarding_Charging_02 = 1487925626U,
		/// <summary>
		/// Id: 122763265
		/// </summary>
		Pa_Onboarding_Complete_01 = 122763265U,
		/// <summary>
		/// Id: 139111935
		/// </summary>
		Pa_Onboarding_Control_Your_Speed = 139111935U,
		/// <summary>
		/// Id: 1841272798
		/// </summary>
		Pa_Onboarding_Crashbot_01 = 1841272798U,
		/// <summary>
		/// Id: 1841272797
		/// </summary>
		Pa_Onboarding_Crashbot_02 = 1841272797U,
		/// <summary>
		/// Id: 1841272796
		/// </summary>
		Pa_Onboarding_Crashbot_03 = 1841272796U,
		/// <summary>
		/// Id: 1841272794
		/// </summary>
		Pa_Onboarding_Crashbot_05 = 1841272794U,
		/// <summary>
		/// Id: 1841272793
		/// </summary>
		Pa_Onboarding_Crashbot_06 = 1841272793U,
		/// <summary>
		/// Id: 891697242
		/// </summary>
		Pa_Onboarding_Discoverhardware_Invalid_06_Alt = 891697242U,
		/// <summary>
		/// Id: 524871346
		/// </summary>
		Pa_Onboarding_Discoverhardware_Start_01 = 524871346U,
		/// <summary>
		/// Id: 1770905550
		/// </summary>
		Pa_Onboarding_Discoverhardware_Valid = 1770905550U,
		/// <summary>
		/// Id: 3266539844
		/// </summary>
		Pa_Onboarding_Equipfirstweapon_01 = 3266539844U,
		/// <summary>
		/// Id: 3266539847
		/// </summary>
		Pa_Onboarding_Equipfirstweapon_02 = 3266539847U,
		/// <summary>
		/// Id: 3266539846
		/// </summary>
		Pa_Onboarding_Equipfirstweapon_03 = 3266539846U,
		/// <summary>
		/// Id: 3266539841
		/// </summary>
		Pa_Onboarding_Equipfirstweapon_04 = 3266539841U,
		/// <summary>
		/// Id: 3266539840
		/// </summary>
		Pa_Onboarding_Equipfirstweapon_05 = 3266539840U,
		/// <summary>
		/// Id: 1275550417
		/// </summary>
		Pa_Onboarding_Equipspecialweapon_01 = 1275550417U,
		/// <summary>
		/// Id: 1275550418
		/// </summary>
		Pa_Onboarding_Equipspecialweapon_02 = 1275550418U,
		/// <summary>
		/// Id: 1275550419
		/// </summary>
		Pa_Onboarding_Equipspecialweapon_03 = 1275550419U,
		/// <summary>
		/// Id: 355639515
		/// </summary>
		Pa_Onboarding_Equipspecialweapon_03_Alt = 355639515U,
		/// <summary>
		/// Id: 1275550420
		/// </summary>
		Pa_Onboarding_Equipspecialweapon_04 = 1275550420U,
		/// <summary>
		/// Id: 1275550421
		/// </summary>
		Pa_Onboarding_Equipspecialweapon_05 = 1275550421U,
		/// <summary>
		/// Id: 997124162
		/// </summary>
		Pa_Onboarding_Gameplay_01 = 997124162U,
		/// <summary>
		/// Id: 997124161
		/// </summary>
		Pa_Onboarding_Gameplay_02 = 997124161U,
		/// <summary>
		/// Id: 997124167
		/// </summary>
		Pa_Onboarding_Gameplay_04 = 997124167U,
		/// <summary>
		/// Id: 34594583
		/// </summary>
		Pa_Onboarding_Gameplay_04_Alt = 34594583U,
		/// <summary>
		/// Id: 997124166
		/// </summary>
		Pa_Onboarding_Gameplay_05 = 997124166U,
		/// <summary>
		/// Id: 449890540
		/// </summary>
		Pa_Onboarding_Gameplay_05_Alt_01 = 449890540U,
		/// <summary>
		/// Id: 449890543
		/// </summary>
		Pa_Onboarding_Gameplay_05_Alt_02 = 449890543U,
		/// <summary>
		/// Id: 997124165
		/// </summary>
		Pa_Onboarding_Gameplay_06 = 997124165U,
		/// <summary>
		/// Id: 3872533817
		/// </summary>
		Pa_Onboarding_Gameplay_06_Alt = 3872533817U,
		/// <summary>
		/// Id: 997124164
		/// </summary>
		Pa_Onboarding_Gameplay_07 = 997124164U,
		/// <summary>
		/// Id: 997124171
		/// </summary>
		Pa_Onboarding_Gameplay_08 = 997124171U,
		/// <summary>
		/// Id: 997124170
		/// </summary>
		Pa_Onboarding_Gameplay_09 = 997124170U,
		/// <summary>
		/// Id: 3650595871
		/// </summary>
		Pa_Onboarding_Gameplay_09A = 3650595871U,
		/// <summary>
		/// Id: 3650595868
		/// </summary>
		Pa_Onboarding_Gameplay_09B = 3650595868U,
		/// <summary>
		/// Id: 980346576
		/// </summary>
		Pa_Onboarding_Gameplay_10 = 980346576U,
		/// <summary>
		/// Id: 3697752348
		/// </summary>
		Pa_Onboarding_Gameplay_10_Alt = 3697752348U,
		/// <summary>
		/// Id: 282899649
		/// </summary>
		Pa_Onboarding_Gameplay_10_Alt_02 = 282899649U,
		/// <summary>
		/// Id: 980346577
		/// </summary>
		Pa_Onboarding_Gameplay_11 = 980346577U,
		/// <summary>
		/// Id: 4294810445
		/// </summary>
		Pa_Onboarding_Gameplay_11_Alt = 4294810445U,
		/// <summary>
		/// Id: 980346583
		/// </summary>
		Pa_Onboarding_Gameplay_17 = 980346583U,
		/// <summary>
		/// Id: 2524540519
		/// </summary>
		Pa_Onboarding_Gameplay_17_Alt = 2524540519U,
		/// <summary>
		/// Id: 980346584
		/// </summary>
		Pa_Onboarding_Gameplay_18 = 980346584U,
		/// <summary>
		/// Id: 4018980036
		/// </summary>
		Pa_Onboarding_Gameplay_18_Alt = 4018980036U,
		/// <summary>
		/// Id: 980346585
		/// </summary>
		Pa_Onboarding_Gameplay_19 = 980346585U,
		/// <summary>
		/// Id: 1030679465
		/// </summary>
		Pa_Onboarding_Gameplay_20 = 1030679465U,
		/// <summary>
		/// Id: 1030679464
		/// </summary>
		Pa_Onboarding_Gameplay_21 = 1030679464U,
		/// <summary>
		/// Id: 1030679467
		/// </summary>
		Pa_Onboarding_Gameplay_22 = 1030679467U,
		/// <summary>
		/// Id: 1030679466
		/// </summary>
		Pa_Onboarding_Gameplay_23 = 1030679466U,
		/// <summary>
		/// Id: 1030679469
		/// </summary>
		Pa_Onboarding_Gameplay_24 = 1030679469U,
		/// <summary>
		/// Id: 1030679468
		/// </summary>
		Pa_Onboarding_Gameplay_25 = 1030679468U,
		/// <summary>
		/// Id: 2764796056
		/// </summary>
		Pa_Onboarding_Gaston_01 = 2764796056U,
		/// <summary>
		/// Id: 505424372
		/// </summary>
		Pa_Onboarding_Health_Causes_Disabled = 505424372U,
		/// <summary>
		/// Id: 2359724229
		/// </summary>
		Pa_Onboarding_Hit_Lowers_Health = 2359724229U,
		/// <summary>
		/// Id: 1692001375
		/// </summary>
		Pa_Onboarding_Hold_And_Slide = 1692001375U,
		/// <summary>
		/// Id: 3157148268
		/// </summary>
		Pa_Onboarding_Info = 3157148268U,
		/// <summary>
		/// Id: 1362793881
		/// </summary>
		Pa_Onboarding_Intro_Kingofthehill_01 = 1362793881U,
		/// <summary>
		/// Id: 1362793882
		/// </summary>
		Pa_Onboarding_Intro_Kingofthehill_02 = 1362793882U,
		/// <summary>
		/// Id: 1362793883
		/// </summary>
		Pa_Onboarding_Intro_Kingofthehill_03 = 1362793883U,
		/// <summary>
		/// Id: 1362793884
		/// </summary>
		Pa_Onboarding_Intro_Kingofthehill_04 = 1362793884U,
		/// <summary>
		/// Id: 1362793885
		/// </summary>
		Pa_Onboarding_Intro_Kingofthehill_05 = 1362793885U,
		/// <summary>
		/// Id: 4188813324
		/// </summary>
		Pa_Onboarding_Intro_Timetrial_01 = 4188813324U,
		/// <summary>
		/// Id: 1553035884
		/// </summary>
		Pa_Onboarding_Loot_Explanation_01 = 1553035884U,
		/// <summary>
		/// Id: 2171981712
		/// </summary>
		Pa_Onboarding_Loot_Explanation_01_Alt = 2171981712U,
		/// <summary>
		/// Id: 3071342689
		/// </summary>
		Pa_Onboarding_Press_To_Slow = 3071342689U,
		/// <summary>
		/// Id: 949887317
		/// </summary>
		Pa_Onboarding_Ready = 949887317U,
		/// <summary>
		/// Id: 4277808485
		/// </summary>
		Pa_Onboarding_Slow_Your_Opponent = 4277808485U,
		/// <summary>
		/// Id: 3121027893
		/// </summary>
		Pa_Onboarding_Tap_Challenge = 3121027893U,
		/// <summary>
		/// Id: 1397378141
		/// </summary>
		Pa_Onboarding_Tap_Chapter = 1397378141U,
		/// <summary>
		/// Id: 14034155
		/// </summary>
		Pa_Onboarding_Tap_Or_Hold = 14034155U,
		/// <summary>
		/// Id: 4022194114
		/// </summary>
		Pa_Onboarding_Tilt_To_Change = 4022194114U,
		/// <summary>
		/// Id: 1173859333
		/// </summary>
		Pa_Onboarding_Time_Your_Shots = 1173859333U,
		/// <summary>
		/// Id: 1214369333
		/// </summary>
		Pa_Onboarding_Trackbuilding_01 = 1214369333U,
		/// <summary>
		/// Id: 1214369330
		/// </summary>
		Pa_Onboarding_Trackbuilding_06 = 1214369330U,
		/// <summary>
		/// Id: 1214369331
		/// </summary>
		Pa_Onboarding_Trackbuilding_07 = 1214369331U,
		/// <summary>
		/// Id: 3136333203
		/// </summary>
		Pa_Onboarding_Ui_Instruction_01 = 3136333203U,
		/// <summary>
		/// Id: 3136333200
		/// </summary>
		Pa_Onboarding_Ui_Instruction_02 = 3136333200U,
		/// <summary>
		/// Id: 3136333201
		/// </summary>
		Pa_Onboarding_Ui_Instruction_03 = 3136333201U,
		/// <summary>
		/// Id: 936005091
		/// </summary>
		Pa_Onboarding_Weapons_01 = 936005091U,
		/// <summary>
		/// Id: 936005088
		/// </summary>
		Pa_Onboarding_Weapons_02 = 936005088U,
		/// <summary>
		/// Id: 936005089
		/// </summary>
		Pa_Onboarding_Weapons_03 = 936005089U,
		/// <summary>
		/// Id: 62083492
		/// </summary>
		Pa_Onboarding_Welcome = 62083492U,
		/// <summary>
		/// Id: 568927775
		/// </summary>
		Pa_Powerzone_Activated = 568927775U,
		/// <summary>
		/// Id: 1740111024
		/// </summary>
		Pa_Powerzone_Battle = 1740111024U,
		/// <summary>
		/// Id: 1458817836
		/// </summary>
		Pa_Powerzone_Detected = 1458817836U,
		/// <summary>
		/// Id: 3036925350
		/// </summary>
		Pa_Powerzone_Disabled = 3036925350U,
		/// <summary>
		/// Id: 1319253250
		/// </summary>
		Pa_Powerzone_Foxtrot = 1319253250U,
		/// <summary>
		/// Id: 1620954123
		/// </summary>
		Pa_Powerzone_Foxtrot_Instruction_1 = 1620954123U,
		/// <summary>
		/// Id: 3457590308
		/// </summary>
		Pa_Powerzone_Goldengun_Instruction_1 = 3457590308U,
		/// <summary>
		/// Id: 3457590311
		/// </summary>
		Pa_Powerzone_Goldengun_Instruction_2 = 3457590311U,
		/// <summary>
		/// Id: 2433937676
		/// </summary>
		Pa_Powerzone_Piece = 2433937676U,
		/// <summary>
		/// Id: 3967359341
		/// </summary>
		Pa_Powerzone_Race = 3967359341U,
		/// <summary>
		/// Id: 129282344
		/// </summary>
		Pa_Powerzone_Race_Instruction = 129282344U,
		/// <summary>
		/// Id: 1071662877
		/// </summary>
		Pa_Powerzone_Unlocked = 1071662877U,
		/// <summary>
		/// Id: 93116208
		/// </summary>
		Pa_Powerzones_Enabled = 93116208U,
		/// <summary>
		/// Id: 2991499383
		/// </summary>
		Pa_Powerzones_Locked = 2991499383U,
		/// <summary>
		/// Id: 4220805633
		/// </summary>
		Pa_Pregame_Commander_Taunt = 4220805633U,
		/// <summary>
		/// Id: 3084527138
		/// </summary>
		Pa_Result_Blueteam_Second = 3084527138U,
		/// <summary>
		/// Id: 3701000429
		/// </summary>
		Pa_Result_Redteam_Second = 3701000429U,
		/// <summary>
		/// Id: 2556611502
		/// </summary>
		Pa_Result_Team_Second = 2556611502U,
		/// <summary>
		/// Id: 73361538
		/// </summary>
		Pa_Takeover_Matchbegin = 73361538U,
		/// <summary>
		/// Id: 2579704699
		/// </summary>
		Pa_Timetrial_Complete = 2579704699U,
		/// <summary>
		/// Id: 3145938539
		/// </summary>
		Pa_Timetrial_Explanation_01 = 3145938539U,
		/// <summary>
		/// Id: 466083051
		/// </summary>
		Pa_Timetrial_Ready = 466083051U,
		/// <summary>
		/// Id: 1251615149
		/// </summary>
		Pa_Trackcalibration_01 = 1251615149U,
		/// <summary>
		/// Id: 1251615150
		/// </summary>
		Pa_Trackcalibration_02 = 1251615150U,
		/// <summary>
		/// Id: 1251615144
		/// </summary>
		Pa_Trackcalibration_04 = 1251615144U,
		/// <summary>
		/// Id: 3438179480
		/// </summary>
		Pa_Trackcalibration_Incomplete = 3438179480U,
		/// <summary>
		/// Id: 2784981143
		/// </summary>
		Pa_Trackcalibration_Notverified = 2784981143U,
		/// <summary>
		/// Id: 3411825088
		/// </summary>
		Pa_Trackcalibration_Verified = 3411825088U,
		/// <summary>
		/// Id: 920905626
		/// </summary>
		Pa_Vehicleneedsupdate = 920905626U,
		/// <summary>
		/// Id: 755390263
		/// </summary>
		Pa_Weaponexplanation = 755390263U,
		/// <summary>
		/// Id: 2101872410
		/// </summary>
		Pa_Welcome = 2101872410U,
		/// <summary>
		/// Id: 13710096
		/// </summary>
		Pa_Welcome_Tournament = 13710096U,
		/// <summary>
		/// Id: 404185598
		/// </summary>
		Pa_Winner_Blue = 404185598U,
		/// <summary>
		/// Id: 2254599587
		/// </summary>
		Pa_Winner_Red = 2254599587U,
		/// <summary>
		/// Id: 3966225593
		/// </summary>
		Pa_Winner_Team = 3966225593U,
		/// <summary>
		/// Id: 4122811459
		/// </summary>
		Vice_Bossmoment_05 = 4122811459U,
	}
}
