/// <summary>
/// Integer constants that encode true as one and false as zero.
/// </summary>
public class CyvavioMarshaling
{
  public const int CYVAVIO_TRUE = 1;
  public const int CYVAVIO_FALSE = 0;
}
