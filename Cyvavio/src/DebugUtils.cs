/*
 * Debug-only assertion whose calls are removed unless the DEBUG symbol is defined.
 */
using System;
using System.Diagnostics;

public class DebugUtils
{
    //------------------------------------------------------------------------------------------- Assertions
    [Conditional("DEBUG")]
    public static void Assert(bool condition)
    {
        if (!condition)
        {
            throw new Exception();
        }
    }
}
