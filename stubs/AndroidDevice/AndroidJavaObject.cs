// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaException): no Java VM here;
// each Java object is kept as values (its class name and fields) and the device stand-in (AndroidDevice.Device)
// answers the calls made on it from what was set on it.
using System;
using System.Collections.Generic;
using AndroidDevice;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Device.Construct(this, args ?? new object[0]);
        }

        internal AndroidJavaObject(string className, Dictionary<string, object> fields)
        {
            this.className = className;
            if (fields != null)
                foreach (var kv in fields) this.fields[kv.Key] = kv.Value;
        }

        public void Call(string methodName, params object[] args)
        {
            Device.Invoke(this, methodName, args ?? new object[0]);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Device.As<ReturnType>(Device.Invoke(this, methodName, args ?? new object[0]));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            object value;
            return Device.As<FieldType>(fields.TryGetValue(fieldName, out value) ? value : null);
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            fields[fieldName] = val;
        }

        // As Unity does, ToString answers with the Java object's toString().
        public override string ToString()
        {
            return Device.Describe(this);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, (Dictionary<string, object>)null)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Device.InvokeStatic(className, methodName, args ?? new object[0]);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Device.As<ReturnType>(Device.InvokeStatic(className, methodName, args ?? new object[0]));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Device.As<FieldType>(Device.GetStatic(className, fieldName));
        }
    }

    // A Java exception thrown through the bridge, e.g. "android.content.ActivityNotFoundException: ...".
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }
}
