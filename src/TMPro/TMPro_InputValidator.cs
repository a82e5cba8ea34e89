/*
 * Two validators for TextMeshPro input fields. Each one decides, for every typed character,
 * whether to accept it, and it updates the text and caret position that it receives by reference.
 * The digit validator appends any digit. The phone validator appends digits while building a
 * layout with parentheses around the first three digits, a space after them, and a dash after the
 * sixth digit.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;

namespace TMPro {
    /// <summary>
    /// Sample Numeric Entry Validator which restricts input to digits 0 - 9
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // An accepted digit is appended to the end of text whatever pos was, and the caret
            // moves one place.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;

                return ch;
            }

            // Returning the null character rejects the key and leaves text and pos unchanged.
            return (char)0;
        }
    }


    /// <summary>
    /// Sample Numeric Entry validator which restricts inputs to digits 0 - 9 and formats the numbers to look like a phone number.
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log ("Trying to validate...");

            if (ch < '0' || ch > '9')
                return (char)0;

            int length = text.Length;

            // Only the case equal to the current length appends anything; earlier cases only set
            // pos, so pos ends at the value of the last case reached. For example, "(12" has
            // length 3, so a typed 3 hits case 3, which appends "3) " to give "(123) " and sets
            // pos to 6.
            for (int i = 0; i < length + 1; i++) {
                switch (i) {
                    case 0:
                        if (i == length)
                            text += "(" + ch;

                        pos = 2;
                        continue;
                    case 1:
                        if (i == length)
                            text += ch;

                        pos = 2;
                        continue;
                    case 2:
                        if (i == length)
                            text += ch;

                        pos = 3;
                        continue;
                    case 3:
                        if (i == length)
                            text += ch + ") ";

                        pos = 6;
                        continue;
                    case 4:
                        // This case is reached when text ends right after the third digit without
                        // the bracket, so the bracket and space are added before the digit.
                        if (i == length)
                            text += ") " + ch;

                        pos = 7;
                        continue;
                    case 5:
                        if (i == length)
                            text += " " + ch;

                        pos = 7;
                        continue;
                    case 6:
                        if (i == length)
                            text += ch;

                        pos = 7;
                        continue;
                    case 7:
                        if (i == length)
                            text += ch;

                        pos = 8;
                        continue;
                    case 8:
                        // The sixth digit also brings the dash, so the next digit lands at length
                        // 10.
                        if (i == length)
                            text += ch + "-";

                        pos = 10;
                        continue;
                    case 9:
                        if (i == length)
                            text += "-" + ch;

                        pos = 11;
                        continue;
                    case 10:
                        if (i == length)
                            text += ch;

                        pos = 11;
                        continue;
                    case 11:
                        if (i == length)
                            text += ch;

                        pos = 12;
                        continue;
                    case 12:
                        if (i == length)
                            text += ch;

                        pos = 13;
                        continue;
                    // After ten digits the text has length 14. No case matches that length, so
                    // nothing more is appended, although ch is still returned.
                    case 13:
                        if (i == length)
                            text += ch;

                        pos = 14;
                        continue;
                }
            }

            return ch;
        }
    }
}
