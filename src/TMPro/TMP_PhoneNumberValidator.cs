/*
 * Formats digits typed into a TextMeshPro input field as a phone number and rejects any other
 * character. Only the loop pass whose index equals the current length appends the digit, adding
 * bracket, space and dash separators at their places.
 */
using System;
using UnityEngine;

namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Check for invalid characters
            if (ch < '0' || ch > '9')
                return (char)0;
			
            int length = text.Length;
            // The if guards only the text assignment, so pos is set on every pass and ends with
            // the value from the case equal to the length, or 14 once the length passes 13.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    // Insert '(' before area code
                    case 0: if (i == length) text = "(" + ch; pos = 2; break;
				
                    // Remainder of area code
                    case 1: if (i == length) text = text + ch; pos = 2; break;
                    case 2: if (i == length) text = text + ch; pos = 3; break;
				
                    // Remainder of first section of number
                    case 3: if (i == length) text = text + ch + ") "; pos = 6; break;
                    // Cases 4 and 5 handle text lacking the separators, adding the missing ") " or
                    // space before the digit.
                    case 4: if (i == length) text = text + ") " + ch; pos = 7; break;
                    case 5: if (i == length) text = text + " " + ch; pos = 7; break;
                    case 6: if (i == length) text = text + ch; pos = 7; break;
				
                    // Third section of number
                    case 7: if (i == length) text = text + ch; pos = 8; break;
                    case 8: if (i == length) text = text + ch + "-"; pos = 10; break;
				
                    // Remainder of third section
                    case 9: if (i == length) text = text + "-" + ch; pos = 11; break;
                    case 10: if (i == length) text = text + ch; pos = 11; break;
                    case 11: if (i == length) text = text + ch; pos = 12; break;
                    case 12: if (i == length) text = text + ch; pos = 13; break;
				
                    // Enforce max length
                    case 13: if (i == length) text = text + ch; pos = 14; break;
                }
            }
            return ch; 
        }
    }
}
