using System;
using System.IO;
using System.Text;

namespace Cyvavio
{
    public static class UnicodeStringUtil
    {
        public static string ReadUnicodeEscapedString(TextReader reader)
        {
            var builder = new StringBuilder(32);
            var nextIsEscapedCharacter = false;
            while (true)
            {
                //Unity compiler doesn't recognize the builtin extension methods for the TextReader class.  Just use the object method
                var c = reader.Read();

                // -1 means end of input; a trailing lone backslash is dropped.
                if (c == -1)
                {
                    break;
                }

                var nextCharacter = (char)c;

                if (nextIsEscapedCharacter == false)
                {
                    // We're parsing an unescaped section of this string.
                    // If we see a back-slash, then the next character is an escape.
                    // Otherwise, just append our character and keep going
                    if (nextCharacter == '\\')
                    {
                        nextIsEscapedCharacter = true;
                    }
                    else
                    {
                        builder.Append(nextCharacter);
                    }
                }
                else
                {
                    // We're in an escape sequence.
                    // If we see a u or U, time to parse some hex digits.
                    if (nextCharacter == 'u' || nextCharacter == 'U')
                    {
                        //Unity compiler doesn't recognize the builtin
                        //extension methods for the TextReader class,
                        //but it does recognize the (less documented) System.io.TextReader class
                        var buffer = new char[4];
                        reader.Read(buffer, 0, 4);

                        try
                        {
                            // If parsing fails, nextCharacter still holds the u or U, so the
                            // finally block appends that letter and the four characters read are
                            // not kept.
                            nextCharacter = (char)(Convert.ToInt32(new string(buffer), 16));
                        }
                        catch (OverflowException)
                        {
                            DAS.Error("Cyvavio.UnicodeStringUtil.ReadUnicodeEscapedString.OverflowException", string.Format("Unable to convert '0x{0}' to an integer.", new string(buffer)));
                        }
                        catch (FormatException)
                        {
                            DAS.Error("Cyvavio.UnicodeStringUtil.ReadUnicodeEscapedString.FormatException", string.Format("Unable to convert '0x{0}' to an integer.", new string(buffer)));
                        }
                        finally
                        {
                            builder.Append(nextCharacter);
                        }
                    }
                    else
                    {
                        // Any other escaped character, including a second backslash, is kept as
                        // is.
                        builder.Append(nextCharacter);
                    }

                    nextIsEscapedCharacter = false;
                }
            }

            return builder.ToString();
        }
    }
}
