/*
 * Makes a name unique against a list by returning the suggested name if it is unused, or else
 * appending _1, _2 and so on until a free one is found. With Item and Item_1 taken, Item gives
 * Item_2.
 */
using System;
using System.Collections.Generic;

namespace Jalteren.VisiHelpers.Text
{
    internal sealed class UniqueNamer
    {
        public UniqueNamer()
        {
        }

        public static string UniqueName(string suggestedName, List<string> existingNames)
        {
            if (existingNames == null)
                throw new ArgumentNullException(TextHelpers.DecodeBase64Unicode("ZQB4AGkAcwB0AGkAbgBnAE4AYQBtAGUAcwA="));

            string tmpName = suggestedName;
            int index = 0;
            bool run = true;

            while(run)
            {
                // Matching is case-sensitive.
                run = existingNames.Contains(tmpName);
                if (run)
                {
                    index++;
                    tmpName = suggestedName + '_' + index.ToString();
                }
            }
            return tmpName;
        }
    };
}
