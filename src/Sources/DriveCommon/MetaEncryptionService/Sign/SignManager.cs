/*
 * Decides whether an assembly's file carries a signing certificate whose subject has an
 * organization entry containing "SIEMENS AG", and caches each answer per assembly under a lock in
 * one shared instance. The data-link class elsewhere calls it before starting or cleaning up its
 * integrity listener.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace Siemens.MC.Drives.Common.MetaEncryptionService.Sign
{
	/// <summary>
	/// Sign class
	/// </summary>
	public class SignManager
	{
		private static readonly SignManager s_SignManager = new SignManager();

		private const string COMMA_BLANK = ", ";
		private const string O_EQUALS = "O=";
		private const string SIEMENS_AG = "SIEMENS AG";

		/// <summary>
		/// Holds false results as well as true ones, so a file's certificate is read at most once
		/// for as long as this instance lives.
		/// </summary>
		private readonly Dictionary<Assembly, bool> m_Assemblies = new Dictionary<Assembly, bool>();

		private readonly object m_LockObject = new object();

		public static SignManager Instance => s_SignManager;

		// Prevent instantiation
		private SignManager()
		{
		}

		/// <summary>
		/// check if the given assembly is built by Siemens
		/// </summary>
		/// <param name="assembly">assembly</param>
		/// <returns>true if the organization of the signing certificate is SIEMENS AG</returns>
		public bool IsAssemblySignedBySiemens(Assembly assembly)
		{
			if (assembly == null)
			{
				throw new ArgumentNullException(nameof(assembly));
			}

			var result = false;

			// Keeps the lookup and the Add together, so two threads cannot both Add the same key,
			// which would throw.
			lock (m_LockObject)
			{
				if (m_Assemblies.ContainsKey(assembly))
				{
					m_Assemblies.TryGetValue(assembly, out result);
				}
				else
				{
					try
					{
						var subject = X509Certificate.CreateFromSignedFile(assembly.Location).Subject.ToUpper(CultureInfo.InvariantCulture);

						if (!string.IsNullOrEmpty(subject))
						{
							// "CN=X, O=SIEMENS AG, C=DE" splits into three parts, and only
							// "O=SIEMENS AG" passes the test below.
							var parts = subject.Split(new[] { COMMA_BLANK }, StringSplitOptions.RemoveEmptyEntries);

							foreach (var part in parts)
							{
								if (part.StartsWith(O_EQUALS) && part.Contains(SIEMENS_AG))
								{
									result = true;
								}
							}
						}
					}
					catch (System.Security.Cryptography.CryptographicException)
					{
						// File is not signed!
						result = false;
					}

					m_Assemblies.Add(assembly, result);
				}
			}

			return result;
		}
	}
}
