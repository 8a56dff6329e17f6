using System;
using System.ComponentModel;

namespace CipherKeySetup;

internal partial class CipherKeyLoader
{
	/// <summary>
	/// The key checking of this provider is not part of the program: it grants no licence.
	/// </summary>
	public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
	{
		return null;
	}
}
