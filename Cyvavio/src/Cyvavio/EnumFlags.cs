/*
 * Tests whether every bit of flag is set in e; a zero flag always passes.
 */
using System;

namespace Cyvavio {
  internal static class EnumFlags {
    public static bool HasFlag( this Enum e, Enum flag ) {
      return (Convert.ToUInt64(e) & Convert.ToUInt64(flag)) == Convert.ToUInt64(flag);
    }
  }
}
