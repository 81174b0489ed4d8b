// Engine stand-in for the Android side: the activity, the device and the SMS billing service.
// GetDeviceID answers an id made here; OpenURL and InitTencent only log; Pay always answers unpaid,
// sending "false|<code>,<type>" to PayResult on the object named payReceiver on the next frame, as
// the activity's UnitySendMessage does. Nothing here ever answers paid.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The GameObject that the activity's UnitySendMessage reaches with pay results.</summary>
        public static string payReceiver = "CPay";
        private static string _deviceId;
        protected string className;

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Debug.Log("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            switch (methodName)
            {
                case "GetDeviceID":
                    if (_deviceId == null)
                        _deviceId = "device-" + Guid.NewGuid().ToString("N").Substring(0, 12);
                    return (ReturnType)(object)_deviceId;
                case "Pay":
                    Engine.posted.Add(new string[] { payReceiver, "PayResult", "false|" + args[0] + "," + args[1] });
                    break;
            }
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject { className = fieldName };
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.className = className;
        }
    }
}
