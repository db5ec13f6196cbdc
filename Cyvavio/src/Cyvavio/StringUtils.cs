/*
 * Small string helpers: a byte-count formatter and a factory for a StringBuilder with a given
 * capacity.
 */
using System;
using System.Text;

namespace Cyvavio
{
  public static class StringUtils
  {
    public static StringBuilder GetNewStringBuilder(int capacity)
    {
      var stringBuilder = new StringBuilder(capacity);
      stringBuilder.Append("X");
      return stringBuilder;
    }

    public static string BytesToHumanReadableString(double bytes)
    {
      string[] prefix = {"B", "KB", "MB", "GB", "TB"};
      int i = 0;
      // Divides by 1000 until the value is under 1000 or the unit reaches TB; 1,500,000 becomes
      // 1.5MB, printed with at most two decimals.
      for (; bytes >= 1000 && i < prefix.Length - 1; i++, bytes /= 1000) {} 
      return String.Format("{0:0.##}{1}", bytes, prefix[i]);
    }
  }
}
