using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;

namespace Jalteren.VisiHelpers.Security
{
    /// <summary>
    /// Represents the DoNotObfuscate Attribute.
    /// </summary>
    public class DoNotObfuscate : Attribute
    {
    }


    /// <summary>
    /// Holds information about the initial loading of an Assembly.
    /// </summary>
    internal sealed class AssemblySecurity
    {

        /// <summary>
        /// Private constructor that is never called.
        /// </summary>
        private AssemblySecurity()
        {
        }

        /// <summary>
        /// Verifies that the calling assembly's public keys are valid.
        /// </summary>
        /// <returns>True if public keys match; false if not.</returns>
        internal static bool CheckPublicKeys(byte[] signedPKT)
        {
            // The token is null for an unsigned assembly, so indexing it below would throw rather
            // than return false.
            byte[] publicKeyToken = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();

            // Compares the first eight bytes, the length of a public key token; a signedPKT
            // shorter than eight bytes throws IndexOutOfRangeException.
            for (short i = 0; i <= 7; i++)
            {
                if (publicKeyToken[i] != signedPKT[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Verifies if we disable verifying our assembly compared to an
        /// assembly that we link to
        /// </summary>
        /// <returns>True if we should not check. False if we need to check</returns>
        internal static bool CheckSkipVerification()
        {
            List<string> disallowedAssemblies = new List<string>();
            // Each subkey here names an assembly for which strong-name verification is skipped on
            // this machine.
            RegistryKey objRegistry = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\StrongName\\Verification");

            // No verification key means nothing is exempted, so checking can go ahead.
            if (objRegistry == null)
                return true;


            foreach (String strName in objRegistry.GetSubKeyNames())
            {
                // Subkey names may carry a comma followed by a public key token; only the simple
                // name before the first comma is kept for matching.
                disallowedAssemblies.Add(strName.Split(',')[0]);
            }

            if (objRegistry.SubKeyCount == 0)
                    return true;

            // Returns false as soon as any referenced assembly's simple name appears in the
            // exemption list.
            foreach (AssemblyName strName in Assembly.GetExecutingAssembly().GetReferencedAssemblies())
            {
                if (disallowedAssemblies.Contains(strName.Name))
                    return false;
            }
            return true;
        }

    }

}
