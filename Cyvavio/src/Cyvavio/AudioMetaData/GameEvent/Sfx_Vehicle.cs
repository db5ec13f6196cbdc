namespace Cyvavio.AudioMetaData.GameEvent
{
	/// <summary>
	/// Sfx_Vehicle GameEvent
	/// </summary>
	[System.Flags]
	public enum Sfx_Vehicle : uint
	{
		/// <summary>
		/// Id: 1160081363
		/// </summary>
		Collision = 1160081363U,
		/// <summary>
		/// Id: 2352608093
		/// </summary>
		Disabled = 2352608093U,
		/// <summary>
		/// Id: 2565738478
		/// </summary>
		Gettocharger_Interrupt = 2565738478U,
		/// <summary>
		/// Id: 47551554
		/// </summary>
		Gettocharger_Sequence = 47551554U,
		/// <summary>
		/// Id: 2442142909
		/// </summary>
		Horn_High = 2442142909U,
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
		/// <summary>
		/// Id: 2763036650
		/// </summary>
		Lane_Change_Left = 2763036650U,
		/// <summary>
		/// Id: 2190080108
		/// </summary>
		Lane_Change_Left_Old = 2190080108U,
		/// <summary>
		/// Id: 2452097889
		/// </summary>
		Lane_Change_Right = 2452097889U,
		/// <summary>
		/// Id: 1034992978
		/// </summary>
		Scripted_Crashbot = 1034992978U,
		/// <summary>
		/// Id: 330366835
		/// </summary>
		Speed_Red_Zone = 330366835U,
		/// <summary>
		/// Id: 4046844360
		/// </summary>
		Tire_Friction_Accelerate = 4046844360U,
		/// <summary>
		/// Id: 1964328949
		/// </summary>
		Tire_Friction_Accelerate_Oneshot = 1964328949U,
		/// <summary>
		/// Id: 3303916204
		/// </summary>
		Tire_Friction_Brake_Disengage = 3303916204U,
		/// <summary>
		/// Id: 1784816874
		/// </summary>
		Tire_Friction_Brake_Engage = 1784816874U,
		/// <summary>
		/// Id: 3718509770
		/// </summary>
		Tire_Friction_Curve_End = 3718509770U,
		/// <summary>
		/// Id: 552515257
		/// </summary>
		Tire_Friction_Curve_Start = 552515257U,
		/// <summary>
		/// Id: 3965294205
		/// </summary>
		Tire_Friction_Decelerate = 3965294205U,
		/// <summary>
		/// Id: 2249928967
		/// </summary>
		Tire_Friction_Jump = 2249928967U,
		/// <summary>
		/// Id: 2302816096
		/// </summary>
		Tire_Friction_Lane_Change = 2302816096U,
		/// <summary>
		/// Id: 113182543
		/// </summary>
		Tire_Friction_Single_Curve = 113182543U,
		/// <summary>
		/// Id: 1513191832
		/// </summary>
		Tire_Friction_Starting_Line = 1513191832U,
		/// <summary>
		/// Id: 3748529192
		/// </summary>
		Truck_Accelerator_Engage = 3748529192U,
		/// <summary>
		/// Id: 1074923664
		/// </summary>
		Truck_Accelerator_Release = 1074923664U,
	}
}
