// Stand-in for Unity's AndroidJavaClass / AndroidJavaObject: a plain Android device answering the
// calls the game makes: UnityPlayer.currentActivity, getContentResolver,
// Settings$Secure.getString(resolver, "android_id") (env DEVICE_ID, else derived from
// /etc/machine-id) and MoreGames.isPackageInstalled (true only for a package in env
// INSTALLED_PACKAGES, comma-separated).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        // getContentResolver: an object standing for the activity's resolver.
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)(object)new AndroidJavaObject(className + "." + methodName);
        }

        // currentActivity
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            if (methodName == "getString" && "android_id".Equals(args[1]))
                return (ReturnType)(object)DeviceId();
            if (methodName == "isPackageInstalled")
            {
                string list = Environment.GetEnvironmentVariable("INSTALLED_PACKAGES") ?? "";
                return (ReturnType)(object)list.Split(',').Contains((string)args[0]);
            }
            throw new NotSupportedException(className + "." + methodName);
        }

        // 16 hex digits, as Android ids are.
        static string DeviceId()
        {
            string id = Environment.GetEnvironmentVariable("DEVICE_ID");
            if (!string.IsNullOrEmpty(id)) return id;
            string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id") : Environment.MachineName;
            byte[] h = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(seed.Trim()));
            return BitConverter.ToString(h, 0, 8).Replace("-", "").ToLowerInvariant();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
