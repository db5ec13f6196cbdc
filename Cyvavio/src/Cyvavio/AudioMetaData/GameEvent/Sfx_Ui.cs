namespace Cyvavio.AudioMetaData.GameEvent
{
	/// <summary>
	/// Sfx_Ui GameEvent
	/// </summary>
	[System.Flags]
	public enum Sfx_Ui : uint
	{
		/// <summary>
		/// Id: 2291532139
		/// </summary>
		Affirmative = 2291532139U,
		/// <summary>
		/// Id: 1904837636
		/// </summary>
		Apple_Pay_Continue = 1904837636U,
		/// <summary>
		/// Id: 3739679149
		/// </summary>
		Apple_Pay_Order_Complete = 3739679149U,
		/// <summary>
		/// Id: 3617669560
		/// </summary>
		Apple_Pay_Return_To_Game = 3617669560U,
		/// <summary>
		/// Id: 1128680496
		/// </summary>
		Back = 1128680496U,
		/// <summary>
		/// Id: 1485231318
		/// </summary>
		Balancecar_Disable = 1485231318U,
		/// <summary>
		/// Id: 516922131
		/// </summary>
		Balancecar_Enable = 516922131U,
		/// <summary>
		/// Id: 3840950155
		/// </summary>
		Boxappear = 3840950155U,
		/// <summary>
		/// Id: 3297253696
		/// </summary>
		Boxopen = 3297253696U,
		/// <summary>
		/// Id: 4060420111
		/// </summary>
		Boxtap = 4060420111U,
		/// <summary>
		/// Id: 3031814921
		/// </summary>
		Car_Deselect = 3031814921U,
		/// <summary>
		/// Id: 272014200
		/// </summary>
		Car_Select = 272014200U,
		/// <summary>
		/// Id: 2893683950
		/// </summary>
		Carlevelup = 2893683950U,
		/// <summary>
		/// Id: 2958676591
		/// </summary>
		Close = 2958676591U,
		/// <summary>
		/// Id: 3738008249
		/// </summary>
		Content_Locked = 3738008249U,
		/// <summary>
		/// Id: 3150456060
		/// </summary>
		Content_Unlocked = 3150456060U,
		/// <summary>
		/// Id: 328922032
		/// </summary>
		Detail_Page = 328922032U,
		/// <summary>
		/// Id: 3991887358
		/// </summary>
		Equipitem = 3991887358U,
		/// <summary>
		/// Id: 2973379545
		/// </summary>
		Equipupgrade = 2973379545U,
		/// <summary>
		/// Id: 1779600493
		/// </summary>
		Error = 1779600493U,
		/// <summary>
		/// Id: 1342847540
		/// </summary>
		Firmware_Update_Complete = 1342847540U,
		/// <summary>
		/// Id: 739616626
		/// </summary>
		Ftue_Confirmation_Fail = 739616626U,
		/// <summary>
		/// Id: 1560414715
		/// </summary>
		Ftue_Confirmation_Success = 1560414715U,
		/// <summary>
		/// Id: 1034903917
		/// </summary>
		Fx_Notify = 1034903917U,
		/// <summary>
		/// Id: 4159195401
		/// </summary>
		Fx_Notify_01 = 4159195401U,
		/// <summary>
		/// Id: 3283488440
		/// </summary>
		Gamepad_Pause_Cont = 3283488440U,
		/// <summary>
		/// Id: 477996239
		/// </summary>
		Gamepad_Pause_End = 477996239U,
		/// <summary>
		/// Id: 1184669328
		/// </summary>
		Gamepad_Pause_Select = 1184669328U,
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 2746267377
		/// </summary>
		Medals = 2746267377U,
		/// <summary>
		/// Id: 1393185936
		/// </summary>
		Medalsflip = 1393185936U,
		/// <summary>
		/// Id: 641949509
		/// </summary>
		Menu_Directed_Play_Claim = 641949509U,
		/// <summary>
		/// Id: 4071636391
		/// </summary>
		Menu_Directed_Play_Claim_Anim = 4071636391U,
		/// <summary>
		/// Id: 398318925
		/// </summary>
		Menu_Item_Shop_Buy_Now = 398318925U,
		/// <summary>
		/// Id: 369137735
		/// </summary>
		Notification_Widget = 369137735U,
		/// <summary>
		/// Id: 2936978864
		/// </summary>
		Notificationconnection = 2936978864U,
		/// <summary>
		/// Id: 3061970121
		/// </summary>
		Onboarding_Popup = 3061970121U,
		/// <summary>
		/// Id: 167558010
		/// </summary>
		Onboarding_Success = 167558010U,
		/// <summary>
		/// Id: 857869471
		/// </summary>
		Playerrankup = 857869471U,
		/// <summary>
		/// Id: 2003350078
		/// </summary>
		Playerstarsadd = 2003350078U,
		/// <summary>
		/// Id: 1238701986
		/// </summary>
		Pointscounterloop = 1238701986U,
		/// <summary>
		/// Id: 3745094284
		/// </summary>
		Pointscounterloopstop = 3745094284U,
		/// <summary>
		/// Id: 2905184379
		/// </summary>
		Screenfade_In = 2905184379U,
		/// <summary>
		/// Id: 576246385
		/// </summary>
		Scrolltick = 576246385U,
		/// <summary>
		/// Id: 2105033614
		/// </summary>
		Select_Secondary = 2105033614U,
		/// <summary>
		/// Id: 2239836291
		/// </summary>
		Selectbleep = 2239836291U,
		/// <summary>
		/// Id: 2887747417
		/// </summary>
		Selectfirm = 2887747417U,
		/// <summary>
		/// Id: 626161051
		/// </summary>
		Selectlight = 626161051U,
		/// <summary>
		/// Id: 3264702269
		/// </summary>
		Selectprimary = 3264702269U,
		/// <summary>
		/// Id: 254365813
		/// </summary>
		Selectprimary_Press = 254365813U,
		/// <summary>
		/// Id: 3454425127
		/// </summary>
		Selectprimary_Release = 3454425127U,
		/// <summary>
		/// Id: 108891657
		/// </summary>
		Selectsecondary_Press = 108891657U,
		/// <summary>
		/// Id: 2199845235
		/// </summary>
		Selectsecondary_Release = 2199845235U,
		/// <summary>
		/// Id: 3056826478
		/// </summary>
		Selectslam = 3056826478U,
		/// <summary>
		/// Id: 2890509874
		/// </summary>
		Selectsmall = 2890509874U,
		/// <summary>
		/// Id: 2209641798
		/// </summary>
		Selectsmall_Press = 2209641798U,
		/// <summary>
		/// Id: 581482728
		/// </summary>
		Selectsmall_Release = 581482728U,
		/// <summary>
		/// Id: 911519059
		/// </summary>
		Selecttiny = 911519059U,
		/// <summary>
		/// Id: 909604827
		/// </summary>
		Selecttiny_Press = 909604827U,
		/// <summary>
		/// Id: 501641265
		/// </summary>
		Selecttiny_Release = 501641265U,
		/// <summary>
		/// Id: 698311720
		/// </summary>
		Slide = 698311720U,
		/// <summary>
		/// Id: 2520466585
		/// </summary>
		Specialweaponinactive = 2520466585U,
		/// <summary>
		/// Id: 1098983779
		/// </summary>
		Star1Earned = 1098983779U,
		/// <summary>
		/// Id: 1234414884
		/// </summary>
		Star2Earned = 1234414884U,
		/// <summary>
		/// Id: 2436521001
		/// </summary>
		Star3Earned = 2436521001U,
		/// <summary>
		/// Id: 2301905016
		/// </summary>
		Starempty = 2301905016U,
		/// <summary>
		/// Id: 853841397
		/// </summary>
		Store_Add_To_Cart = 853841397U,
		/// <summary>
		/// Id: 4040337326
		/// </summary>
		Store_Award_Anim = 4040337326U,
		/// <summary>
		/// Id: 717282374
		/// </summary>
		Store_Buy_With_Apple_Pay = 717282374U,
		/// <summary>
		/// Id: 993545526
		/// </summary>
		Store_Checkout_On_Web = 993545526U,
		/// <summary>
		/// Id: 121133879
		/// </summary>
		Store_Revew_Card_Add_Item = 121133879U,
		/// <summary>
		/// Id: 3129207923
		/// </summary>
		Store_Revew_Card_Delete_Item = 3129207923U,
		/// <summary>
		/// Id: 4082002568
		/// </summary>
		Store_Review_Cart = 4082002568U,
		/// <summary>
		/// Id: 489440620
		/// </summary>
		Store_Tab = 489440620U,
		/// <summary>
		/// Id: 1666950437
		/// </summary>
		Store_Tab_Cozmo = 1666950437U,
		/// <summary>
		/// Id: 4051409609
		/// </summary>
		Swish = 4051409609U,
		/// <summary>
		/// Id: 2919144870
		/// </summary>
		Textpopup = 2919144870U,
		/// <summary>
		/// Id: 3047374113
		/// </summary>
		Unequipitem = 3047374113U,
		/// <summary>
		/// Id: 668905328
		/// </summary>
		Unequipupgrade = 668905328U,
		/// <summary>
		/// Id: 2521805354
		/// </summary>
		Weaponinactive = 2521805354U,
	}
}
