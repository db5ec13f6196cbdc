/// <summary>
/// Lists three navigation kinds, push, segue and modal, numbered 0 to 2.
/// </summary>
public enum NavigationType : int
{
  PUSH = 0,
  SEGUE = 1,
  MODAL = 2,
}
