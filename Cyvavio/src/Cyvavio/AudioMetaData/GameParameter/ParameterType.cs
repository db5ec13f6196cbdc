namespace Cyvavio.AudioMetaData.GameParameter
{
	/// <summary>
	/// ParameterType GameParameter
	/// </summary>
	[System.Flags]
	public enum ParameterType : uint
	{
		/// <summary>
		/// Id: 3806499241
		/// </summary>
		A5H_Meter_Output = 3806499241U,
		/// <summary>
		/// Id: 653616412
		/// </summary>
		Car_Ai_Distance = 653616412U,
		/// <summary>
		/// Id: 199390274
		/// </summary>
		Car_Rank = 199390274U,
		/// <summary>
		/// Id: 1649719174
		/// </summary>
		Car_Speed_Red_Zone = 1649719174U,
		/// <summary>
		/// Id: 2167009994
		/// </summary>
		Car_Throttlevolume = 2167009994U,
		/// <summary>
		/// Id: 1087326148
		/// </summary>
		Charge_Holdtime = 1087326148U,
		/// <summary>
		/// Id: 2826947402
		/// </summary>
		Crowd_Meter_Output = 2826947402U,
		/// <summary>
		/// Id: 2321099486
		/// </summary>
		Disttozonefx = 2321099486U,
		/// <summary>
		/// Id: 39244075
		/// </summary>
		Forward_Acceleration = 39244075U,
		/// <summary>
		/// Id: 2658578338
		/// </summary>
		Gearshift_Meter_Output = 2658578338U,
		/// <summary>
		/// Id: 1742588377
		/// </summary>
		Health_Value = 1742588377U,
		/// <summary>
		/// Id: 2836901612
		/// </summary>
		Horizontal_Acceleration = 2836901612U,
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 1851893483
		/// </summary>
		Items_Meter_Output = 1851893483U,
		/// <summary>
		/// Id: 1837305281
		/// </summary>
		Lane_Change_Prototype = 1837305281U,
		/// <summary>
		/// Id: 1111368584
		/// </summary>
		Lane_Change_Velocity = 1111368584U,
		/// <summary>
		/// Id: 523229933
		/// </summary>
		Load = 523229933U,
		/// <summary>
		/// Id: 1087124400
		/// </summary>
		Over_Heating = 1087124400U,
		/// <summary>
		/// Id: 1376552825
		/// </summary>
		Over_Heating_Bay_01 = 1376552825U,
		/// <summary>
		/// Id: 1376552826
		/// </summary>
		Over_Heating_Bay_02 = 1376552826U,
		/// <summary>
		/// Id: 665627581
		/// </summary>
		Rev_Enable_Shifting = 665627581U,
		/// <summary>
		/// Id: 3326456546
		/// </summary>
		Rev_Gain = 3326456546U,
		/// <summary>
		/// Id: 3057323122
		/// </summary>
		Rev_Gear = 3057323122U,
		/// <summary>
		/// Id: 1176766538
		/// </summary>
		Rev_Rpm = 1176766538U,
		/// <summary>
		/// Id: 986115703
		/// </summary>
		Rev_Throttle = 986115703U,
		/// <summary>
		/// Id: 3831473854
		/// </summary>
		Rev_Velocity = 3831473854U,
		/// <summary>
		/// Id: 640949982
		/// </summary>
		Speed = 640949982U,
		/// <summary>
		/// Id: 821469208
		/// </summary>
		Tire_Friction = 821469208U,
		/// <summary>
		/// Id: 3906356572
		/// </summary>
		Turning_Point_Lead = 3906356572U,
		/// <summary>
		/// Id: 1519866992
		/// </summary>
		Veh_Noise_Type = 1519866992U,
		/// <summary>
		/// Id: 722539422
		/// </summary>
		Veh_Norm_Engine_Velocity = 722539422U,
		/// <summary>
		/// Id: 1648930842
		/// </summary>
		Vehicle_Type = 1648930842U,
		/// <summary>
		/// Id: 1418098780
		/// </summary>
		Vo_Output_Dev = 1418098780U,
		/// <summary>
		/// Id: 3695994288
		/// </summary>
		Volume_Master = 3695994288U,
		/// <summary>
		/// Id: 3891337659
		/// </summary>
		Volume_Music = 3891337659U,
		/// <summary>
		/// Id: 3673881719
		/// </summary>
		Volume_Sfx = 3673881719U,
		/// <summary>
		/// Id: 3676256460
		/// </summary>
		Volume_Voice = 3676256460U,
	}
}
