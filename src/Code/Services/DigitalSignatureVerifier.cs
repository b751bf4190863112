using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace FENROVAN.Code.Services
{
    /// <summary>
    /// Gate before a program is launched: only a file carrying an Authenticode signature whose
    /// certificate chain is trusted passes.
    /// </summary>
    public static class DigitalSignatureVerifier
    {
        /// <summary>
        /// fileName may be quoted, a path, or a bare program name looked up in the Windows system
        /// folders and on PATH. False for a missing, unsigned or untrusted file.
        /// </summary>
        public static bool HasValidSignature(string fileName)
        {
            try
            {
                var path = Locate(fileName?.Trim().Trim('"'));
                if (path == null)
                {
                    return false;
                }

                using (var certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(path)))
                using (var chain = new X509Chain())
                {
                    return chain.Build(certificate);
                }
            }
            catch (Exception)
            {
                // Unsigned or unreadable files throw here.
                return false;
            }
        }

        private static string Locate(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            if (Path.IsPathRooted(fileName) || fileName.IndexOfAny(new[] { '\\', '/' }) >= 0)
            {
                return File.Exists(fileName) ? Path.GetFullPath(fileName) : null;
            }

            // A bare name is never taken from the current folder.
            var folders = new[] { Environment.SystemDirectory, Environment.GetFolderPath(Environment.SpecialFolder.Windows) }
                .Concat((Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator));
            return folders.Select(f => f.Trim().Trim('"'))
                .Where(f => f.Length > 0)
                .Select(f => Path.Combine(f, fileName))
                .FirstOrDefault(File.Exists);
        }
    }
}
