/*
 * Declares a license provider whose shared state is all static: lock objects, two sorted caches,
 * key, IV and public-key bytes, a file path and server URL, and several lazily loaded strings,
 * each with its own loaded flag. Each instance also carries its own random-generator state. Win32
 * imports give it raw file reading and writing, its own module path, process termination, window
 * enabling and network adapter details.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Web.Services.Protocols;
using System.Windows.Forms;

namespace CipherKeySetup;

[DesignTimeVisible(false)]
internal partial class CipherKeyLoader : LicenseProvider
{
	/// <summary>
	/// Equals 1/2^31, so a non-negative 31-bit integer times this lands in [0, 1).
	/// </summary>
	private const double RandomScaleInt31 = 4.656612873077393E-10;

	/// <summary>
	/// Equals 1/2^32, so any uint times this lands in [0, 1).
	/// </summary>
	private const double RandomScaleUInt32 = 2.3283064365386963E-10;

	private const uint MixMultiplierA = 842502087u;

	private const uint MixMultiplierB = 3579807591u;

	private const uint MixMultiplierC = 273326509u;

	/// <summary>
	/// Only bit 30 is set.
	/// </summary>
	private const uint BitFlag30 = 1073741824u;

	/// <summary>
	/// Only bit 31, the top bit of a uint, is set.
	/// </summary>
	private const uint BitFlag31 = 2147483648u;

	private const uint ChoiceOneFirst = 1u;

	private const uint ChoiceTwoFirst = 2u;

	/// <summary>
	/// Shares its value with ChoiceOneFirst, as ChoiceTwoSecond does with ChoiceTwoFirst, so a
	/// stored value cannot tell the two sets apart.
	/// </summary>
	private const uint ChoiceOneSecond = 1u;

	private const uint ChoiceTwoSecond = 2u;

	private const uint ChoiceThree = 3u;

	private const uint ChoiceFour = 4u;

	internal static object LicenseLock;

	internal static object FingerprintLock;

	/// <summary>
	/// SortedList keeps its entries ordered by key and rejects null or duplicate keys.
	/// </summary>
	private static SortedList licenseCache;

	private static SortedList keyCache;

	private static bool IsLicensing;

	private static bool IsInitialized;

	internal static byte[] PublicKeyBytes;

	/// <summary>
	/// Random state is per instance, so two instances hold separate sequences.
	/// </summary>
	private uint randomState0;

	private uint randomState1;

	private uint randomState2;

	private uint randomState3;

	private uint lastBits;

	internal static byte[] KeyBlob;

	internal static byte[] IvBytes;

	internal static string ProductKey;

	private static string cachedLocation;

	internal static string LicenseFilePath;

	internal static string ServerUrl;

	/// <summary>
	/// Each cached string has a matching Loaded flag, which marks it as filled even when the stored
	/// value is null.
	/// </summary>
	private static string machineId;

	private static bool machineIdLoaded;

	private static string licenseToken;

	private static bool licenseTokenLoaded;

	private static string activationCode;

	private static bool activationCodeLoaded;

	private static string registrationEmail;

	private static bool registrationEmailLoaded;

	private static string expiryDate;

	private static bool expiryDateLoaded;

	private static string productName;

	private static bool productNameLoaded;

	private static string userName;

	private static bool userNameLoaded;

	[DllImport("user32.dll", EntryPoint = "EnableWindow")]
	internal static extern bool EnableWindow(IntPtr p0, bool p1);

	/// <summary>
	/// The call writes at most p2 characters into p1, so the builder's capacity must be at least
	/// p2.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", SetLastError = true)]
	public static extern uint GetModuleFileName([In] IntPtr p0, [Out] StringBuilder p1, [In][MarshalAs(UnmanagedType.U4)] int p2);

	[DllImport("kernel32.dll", CharSet = CharSet.Auto, EntryPoint = "TerminateProcess", SetLastError = true)]
	internal static extern bool TerminateProcess(IntPtr p0, int p1);

	[DllImport("kernel32.dll", CharSet = CharSet.Ansi, EntryPoint = "GetCurrentProcess", SetLastError = true)]
	internal static extern IntPtr GetCurrentProcess();

	[DllImport("kernel32", EntryPoint = "GetFileSize", SetLastError = true)]
	private static extern uint GetFileSize(uint p0, IntPtr p1);

	[DllImport("kernel32", EntryPoint = "ReadFile", SetLastError = true)]
	private static extern uint ReadFile(uint p0, byte[] p1, uint p2, ref uint p3, IntPtr p4);

	[DllImport("kernel32", EntryPoint = "CreateFile", SetLastError = true)]
	private static extern uint CreateFile(string p0, uint p1, uint p2, IntPtr p3, uint p4, uint p5, IntPtr p6);

	/// <summary>
	/// This overload returns an IntPtr handle, while the other CreateFile and the file calls below
	/// pass handles as uint; the argument types decide which overload is called.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "CreateFile")]
	private static extern IntPtr CreateFile(string p0, uint p1, int p2, IntPtr p3, int p4, int p5, IntPtr p6);

	[DllImport("kernel32.dll", EntryPoint = "WriteFile", SetLastError = true)]
	private static extern bool WriteFile(uint p0, byte[] p1, uint p2, ref uint p3, IntPtr p4);

	[DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
	private static extern bool CloseHandle(uint p0);

	/// <summary>
	/// p1 is in and out: it carries the buffer size in and, when the buffer is too small, the size
	/// needed back out.
	/// </summary>
	[DllImport("iphlpapi.dll", CharSet = CharSet.Ansi, EntryPoint = "GetAdaptersInfo")]
	internal static extern int GetAdaptersInfo(IntPtr p0, ref long p1);
}
