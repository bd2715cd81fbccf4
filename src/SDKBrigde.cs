/*
 * Exposes functions from a native plugin that is statically linked into the player ("__Internal")
 * as static C# methods. hello and message pass straight through to native code. Each Get method
 * calls a native function that returns a pointer to a string and converts it to a managed string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SDKBrigde {
   
    [DllImport("__Internal")]
    private static extern void framework_hello();

    [DllImport("__Internal")]
    private static extern void framework_message(string message);

    [DllImport("__Internal")]
    private static extern System.IntPtr framework_getAdsId();

    [DllImport("__Internal")]
    private static extern System.IntPtr framework_getDeviceType();

    [DllImport("__Internal")]
    private static extern System.IntPtr framework_getCountryCode();

    [DllImport("__Internal")]
    private static extern System.IntPtr framework_getCarrierNetwork();

    [DllImport("__Internal")]
    private static extern System.IntPtr framework_getOSVersion();

    [DllImport("__Internal")]
    private static extern System.IntPtr framework_getUserAgent();

	public static void hello() {
		framework_hello();
	}

	public static void message(string message) {
        framework_message(message);
	}

    public static string GetAdsID()
    {
        System.IntPtr pResult = framework_getAdsId();
        // PtrToStringAuto copies the text up to its terminating null into a new managed string. A
        // zero pointer gives null, so any of these getters can return null.
        return Marshal.PtrToStringAuto(pResult);
    }

    public static string GetDeviceType()
    {
        System.IntPtr pResult = framework_getDeviceType();
        return Marshal.PtrToStringAuto(pResult);
    }

    public static string GetOS()
    {
        System.IntPtr pResult = framework_getOSVersion();
        return Marshal.PtrToStringAuto(pResult);
    }

    public static string GetUserAgent()
    {
        System.IntPtr pResult = framework_getUserAgent();
        return Marshal.PtrToStringAuto(pResult);
    }

    public static string GetCountrycode()
    {
        System.IntPtr pResult = framework_getCountryCode();
        return Marshal.PtrToStringAuto(pResult);
    }

    public static string GetCarrierNetwork()
    {
        System.IntPtr pResult = framework_getCarrierNetwork();
        return Marshal.PtrToStringAuto(pResult);
    }
}
