/// <summary>
/// Which of a commander's stars a result or loot refers to; star n is value n (loot indexes them
/// from 1), so an unset star reads as Invalid.
/// </summary>
public enum ECommanderStarType
{
  eCST_Invalid = 0,
  eCST_1 = 1,
  eCST_2 = 2,
  eCST_3 = 3,
}
