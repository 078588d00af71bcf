/*
 * Resolves assemblies the runtime cannot find by serving copies embedded as manifest resources in
 * the executing assembly. Attach hooks ResolveAssembly onto the current AppDomain's
 * AssemblyResolve event. Each request first checks a cache of names already known to be missing,
 * then looks for an already loaded assembly with the same name and culture. Failing that, it maps
 * the name to a resource, inflates it if compressed and loads it with its symbols when present.
 * The static constructor must fill the name maps before any lookup, which the runtime guarantees
 * by running it on first use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;

namespace Costura
{
    static class AssemblyLoader
    {
        /// <summary>
        /// Guards every read and write of nullCache, since AssemblyResolve can fire on several
        /// threads at once.
        /// </summary>
        static object nullCacheLock;
        /// <summary>
        /// Full requested names (e.Name) that had no embedded match; a later request for the same
        /// full name returns null at once.
        /// </summary>
        static Dictionary<string, bool> nullCache;
        /// <summary>
        /// Maps a lowercase simple name, prefixed with the culture name for satellite assemblies,
        /// to the resource holding that assembly.
        /// </summary>
        static Dictionary<string, string> assemblyNames;
        static Dictionary<string, string> symbolNames;
        /// <summary>
        /// 0 until Attach first runs, then 1; swapped atomically so the handler is added only once.
        /// </summary>
        static int isAttached;

        /// <summary>
        /// Maps a null culture to "", the invariant culture's Name, so a missing culture and a
        /// neutral one compare equal.
        /// </summary>
        static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }

            return culture.Name;
        }

        /// <summary>
        /// Matches on simple name and culture only, ignoring case and version, so a request for any
        /// version returns whatever copy is already loaded.
        /// </summary>
        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                if (string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase)
                    && string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return null;
        }

        private static void CopyTo(Stream source, Stream destination)
        {
            var buffer = new byte[81920];
            int bytesRead;

            while ((bytesRead = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// Names ending in ".compressed" hold deflate data, so they are inflated fully into a
        /// MemoryStream rewound to 0. The caller owns that stream and can read its Length, while
        /// the resource and deflate streams are disposed here. Any other name returns the raw
        /// resource stream.
        /// </summary>
        static Stream LoadStream(string fullName)
        {
            var currentAssembly = Assembly.GetExecutingAssembly();

            if (fullName.EndsWith(".compressed"))
            {
                using (var stream = currentAssembly.GetManifestResourceStream(fullName))
                {
                    using (var deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
                    {
                        var memStream = new MemoryStream();
                        CopyTo(deflateStream, memStream);
                        memStream.Position = 0;

                        return memStream;
                    }
                }
            }

            return currentAssembly.GetManifestResourceStream(fullName);
        }

        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;

            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        static byte[] ReadStream(Stream stream)
        {
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, (int)stream.Length);
            return buffer;
        }

        /// <summary>
        /// Builds the lookup key from the request: "Newtonsoft.Json" with neutral culture gives
        /// "newtonsoft.json", which maps to "costura.newtonsoft.json.dll.compressed". With culture
        /// fr-FR the key would be "fr-FR.newtonsoft.json", which has no entry, so the method
        /// returns null. A symbol resource under the same key is loaded alongside the image.
        /// </summary>
        static Assembly ReadFromEmbeddedResources(Dictionary<string, string>  assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var assemblyName = requestedAssemblyName.Name.ToLowerInvariant();

            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                assemblyName = requestedAssemblyName.CultureInfo.Name + "." +  assemblyName;
            }

            byte[] assemblyData;

            using (var stream = LoadStream(assemblyNames, assemblyName))
            {
                if (stream == null)
                {
                    return null;
                }

                assemblyData = ReadStream(stream);
            }

            using (var stream = LoadStream(symbolNames, assemblyName))
            {
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);
                    return Assembly.Load(assemblyData, symbolData);
                }
            }

            return Assembly.Load(assemblyData);
        }

        /// <summary>
        /// Returns null without work for names cached as missing.
        /// </summary>
        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(e.Name))
                {
                    return null;
                }
            }

            var assemblyName = new AssemblyName(e.Name);

            var existingAssembly = ReadExistingAssembly(assemblyName);

            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, assemblyName);

            // The name is cached as missing before the retargetable fallback, so a second request
            // for it returns null before ever reaching Assembly.Load.
            if (assembly == null)
            {
                lock (nullCacheLock)
                {
                    nullCache[e.Name] = true;
                }

                // Try to let the CLR probe for assemblies that are not embedded
                if ((assemblyName.Flags & AssemblyNameFlags.Retargetable) != 0)
                    assembly = Assembly.Load(assemblyName);
            }

            return assembly;
        }
        
        public static void Attach()
        {
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            var currentDomain = AppDomain.CurrentDomain;

            currentDomain.AssemblyResolve += ResolveAssembly;
        }

        /// <summary>
        /// Only "costura" has a symbol entry; every listed assembly is stored compressed.
        /// </summary>
        static AssemblyLoader()
        {
            nullCacheLock = new object();
            nullCache = new Dictionary<string, bool>();
            assemblyNames = new Dictionary<string, string>();
            symbolNames = new Dictionary<string, string>();

            assemblyNames.Add("applicationupdater", "costura.applicationupdater.dll.compressed");
            assemblyNames.Add("costura", "costura.costura.dll.compressed");
            symbolNames.Add("costura", "costura.costura.pdb.compressed");
            assemblyNames.Add("esdk_obs_.net_standard", "costura.esdk_obs_.net_standard.dll.compressed");
            assemblyNames.Add("newtonsoft.json", "costura.newtonsoft.json.dll.compressed");
            assemblyNames.Add("restsharp", "costura.restsharp.dll.compressed");
            assemblyNames.Add("system.runtime.interopservices.runtimeinformation", "costura.system.runtime.interopservices.runtimeinformation.dll.compressed");
        }
    }
}

internal class SVM_ProcessedByFody
{
    internal const string FodyVersion = "6.5.5.0";
    internal const string Costura = "5.7.0";
}
