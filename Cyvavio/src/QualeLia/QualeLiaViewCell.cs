namespace QualeLia
{
  using UnityEngine;

  /// <summary>The root behaviour of a row made for a QualeLiaView.</summary>
  public class QualeLiaViewCell : MonoBehaviour
  {
  }
}
