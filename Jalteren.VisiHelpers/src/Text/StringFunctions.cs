/*
 * Computes the next revision label in the letter sequence A, B, ..., Z, AA, AB, ... from a list of
 * existing labels, optionally skipping labels that contain excluded letters, and also joins
 * strings. GetNextRevision first checks every label and picks the highest one, then increments it
 * like a base-26 counter. It repeats that step while the result still holds an excluded letter,
 * and the one-argument overload passes no exclusions.
 */
using System;
using System.Text;

namespace Jalteren.VisiHelpers.Text
{
    internal sealed class StringFunctions
    {
        /// <summary>
        /// The private constructor stops instances from being created, so the class is used only
        /// through its static methods.
        /// </summary>
        private StringFunctions()
        {
        }

        public static string GetNextRevision(System.Collections.IList existingRevisions, System.Collections.IList excludeList)
        {
            // An empty list, or one whose first item prints as an empty string, starts the
            // sequence. Exclusions apply only when the exclude list's first item is non-empty, and
            // they match only string items, because Contains is given single-letter strings.
            if (existingRevisions == null || existingRevisions.Count == 0 || existingRevisions[0].ToString() == string.Empty)
            {
                char letter = 'A';
                if (excludeList != null && excludeList.Count > 0 && excludeList[0].ToString() != string.Empty)
                    while (excludeList.Contains(letter.ToString()))
                        letter++;
                return letter.ToString();
            }

            string largest = existingRevisions[0].ToString();
            string current = null;
            int largestSum = 0, currentSum = 0;
            int i;
            // Every label must be made only of capital letters A to Z, or an ArgumentException is
            // thrown.
            for (i = 0; i < largest.Length; i++)
            {
                if (largest[i] < 'A' || largest[i] > 'Z')
                    throw new ArgumentException(TextHelpers.DecodeBase64Unicode("TgBvAHQAIABhACAAdgBhAGwAaQBkACAAcgBlAHYAaQBzAGkAbwBuACAAcwB0AHIAaQBuAGcALgA="), largest);
                largestSum += largest[i];
            }

            for (i = 1; i < existingRevisions.Count; i++)
            {
                current = existingRevisions[i].ToString();
                currentSum = 0;
                for (int j = 0; j < current.Length; j++)
                {
                    if (current[j] < 'A' || current[j] > 'Z')
                        throw new ArgumentException(TextHelpers.DecodeBase64Unicode("TgBvAHQAIABhACAAdgBhAGwAaQBkACAAcgBlAHYAaQBzAGkAbwBuACAAcwB0AHIAaQBuAGcALgA="), current);
                    currentSum += current[j];
                }

                // A longer label is higher, and among labels of equal length the first differing
                // letter decides, so AB beats AA and BA beats AZ.
                if (current.Length == largest.Length)
                {
                    for (int j = 0; j < current.Length; j++)
                    {
                        if (current[j] > largest[j])
                        {
                            largest = current;
                            break;
                        }
                        else if (current[j] < largest[j])
                            break;
                    }
                }
                else if (current.Length > largest.Length)
                    largest = current;
            }

            string rev = null;
            char nextLetter = 'A';
            int length = largest.Length;
            bool candidateAccepted = true;

            do
            {
                // The rightmost letter below Z goes up by one and every letter after it resets to
                // A, so AZ becomes BA. If all letters are Z, the result is one letter longer and
                // all A, so ZZ becomes AAA.
                for (int pos = largest.Length - 1; pos >= 0; pos--)
                {
                    if (largest[pos] < 'Z')
                    {
                        nextLetter = largest[pos];
                        nextLetter++;
                        for (int j = 0; j < largest.Length; j++)
                        {
                            if (j == pos)
                                rev += nextLetter;
                            else if (j > pos)
                                rev += "A";
                            else
                                rev += largest[j];
                        }
                        break;
                    }
                    else if (pos == 0)
                    {
                        length++;
                        for (int j = 0; j < length; j++)
                            rev += "A";
                        break;
                    }
                }
                
                candidateAccepted = true;
                
                if (excludeList != null && excludeList.Count > 0 && excludeList[0].ToString() != string.Empty)
                    for (int k = 0; k < rev.Length; k++)
                    {
                        if (excludeList.Contains(rev[k].ToString()))
                        {
                            largest = string.Copy(rev);
                            rev = null;
                            candidateAccepted = false;
                            break;
                        }
                    }
            } while (!candidateAccepted);
            
            return rev;
        }

        public static string GetNextRevision(System.Collections.IList existingRevisions)
        {
            return GetNextRevision(existingRevisions, null);
        }

        /// <summary>
        /// A null array throws, and null entries append nothing. The builder's starting capacity is
        /// the number of values, not their total length.
        /// </summary>
        public static string Concat(params string[] vals)
        {
            if (vals == null)
                throw new ArgumentNullException(TextHelpers.DecodeBase64Unicode("dgBhAGwAcwA="));

            System.Text.StringBuilder builder = new System.Text.StringBuilder(vals.Length);
            foreach (string val in vals)
                builder.Append(val);
            return builder.ToString();
        }
    }
}
